/*
 * Builds the payload of the application-type serial port transport command (message id 99) and
 * decodes the one-byte status the reader returns. The caller sets Index and TransportData before
 * calling pack. pack lays out one byte of port index, a 16-bit data length and the raw data bytes
 * into cData, then sets w to its byte count. ackUnpack later turns the reply held in cData into
 * RtCode and RtMsg.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;
namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Serial Port Transport command response
    /// </summary>
    public class MsgAppSTransport: Message
    {
        private byte index;
        /// <summary>
        /// Indicate serial port
        /// </summary>
        public byte Index
        {
            get { return index; }
            set { index = value; }
        }

        private byte[] transportData;
        /// <summary>
        /// Transmit data
        /// </summary>
        public byte[] TransportData
        {
            get { return transportData; }
            set { transportData = value; }
        }

        /// <summary>
        /// construct methods
        /// </summary>
        public MsgAppSTransport()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 99;
                w = 0;
            }
            catch (Exception e)
            {
            }
        }

        public override void pack()
        {
            // Scratch bit buffer sized for the largest message; only the first offset bits are
            // kept once packing ends.
            bool[] bitCMD = new bool[Message.BUFFER_SIZE * 8];
            int offset = 0;

            Util.ConvertIntToBitArray(index, 8).CopyTo(bitCMD, offset);
            offset += 8;

            // Null or empty data still sends a zero length, so the payload is at least three
            // bytes; for example, index 2 with 3 data bytes gives 8 + 16 + 24 = 48 bits, so w = 6.
            if (transportData != null && transportData.Length > 0)
            {
                Util.ConvertIntToBitArray((uint)transportData.Length, 16).CopyTo(bitCMD, offset);
                offset += 16;

                Util.ConvertByteArrayToBitArray(transportData).CopyTo(bitCMD, offset);
                offset += 8 * transportData.Length;
            }
            else
            {
                Util.ConvertIntToBitArray(0, 16).CopyTo(bitCMD, offset);
                offset += 16;
            }
            bool[] bitData = new bool[offset];
            Array.Copy(bitCMD, 0, bitData, 0, offset);
            cData = Util.ConvertBitArrayToByteArray(bitData);
            w = cData.Length;

        }

        public override void ackUnpack()
        {
            Dictionary<byte, string> errorCode = new Dictionary<byte, string>() { { 0x00, "Send successful" }, { 0x01, "Command sending failed" } };
            // Only a reply of exactly one byte is decoded; codes other than 0 and 1 set RtCode but
            // leave RtMsg as it was.
            if (cData != null && cData.Length == 1)
            {
                this.RtCode = cData[0];
                if (errorCode.ContainsKey(RtCode))
                {
                    RtMsg = errorCode[RtCode];
                }

            }
        }

    }
}
