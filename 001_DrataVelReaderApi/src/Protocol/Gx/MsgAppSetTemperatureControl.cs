/*
 * Packs the application-type command (message id 96) that sets high temperature control: on/off
 * flag, threshold and action, in the same order the get message (id 97) reads them back. pack
 * writes a fixed four-byte payload into cData and sets w, and ackUnpack maps the one-byte reply to
 * RtCode and RtMsg.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;
namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Set High Temperature Operation
    /// </summary>
    public class MsgAppSetTemperatureControl : Message
    {
        private byte onOff;
        /// <summary>
        /// 0 = OFF, 1 = ON
        /// </summary>
        public byte OnOff
        {
            get { return onOff; }
            set { onOff = value; }
        }
        private short threshold;
        /// <summary>
        /// High-temperature limit. Readers shut down if the 
        /// temperature rises above the specified value.
        /// </summary>
        public short Threshold
        {
            get { return threshold; }
            set { threshold = value; }
        }
        private byte action;
        /// <summary>
        /// 0 = Only send notification, 
        /// 1 = Send notification and shut down radio.
        /// </summary>
        public byte Action
        {
            get { return action; }
            set { action = value; }
        }
        /// <summary>
        /// construct methods
        /// </summary>
        public MsgAppSetTemperatureControl()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 96;
                w = 0;
            }
            catch (Exception e)
            {

            }

        }

        public override void pack()
        {
            bool[] bitCMD = new bool[Message.BUFFER_SIZE * 8];
            int offset = 0;

            Util.ConvertIntToBitArray(onOff, 8).CopyTo(bitCMD, offset);
            offset += 8;
            // Masking keeps the low 16 bits of the sign-extended short, so a negative threshold
            // goes out as two's complement; for example, -5 becomes 0xFFFB (65531).
            Util.ConvertIntToBitArray((uint)(threshold & 0xffff), 16).CopyTo(bitCMD, offset);
            offset += 16;
            Util.ConvertIntToBitArray(action, 8).CopyTo(bitCMD, offset);
            offset += 8;
          
            // 8 + 16 + 8 = 32 bits, so cData is always four bytes and w is 4.
            bool[] bitData = new bool[offset];
            Array.Copy(bitCMD, 0, bitData, 0, offset);
            cData = Util.ConvertBitArrayToByteArray(bitData);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            Dictionary<byte, string> errorCode = new Dictionary<byte, string>() { { 0x00, "Set successful" }, { 0x01, "Parameter error" } };
            // A reply of any length other than one byte leaves RtCode and RtMsg untouched; a code
            // outside the table sets RtCode only.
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
