/*
 * Queries or sets TCP high speed report mode (message id 25), where OnOff starts or stops
 * reporting. pack writes SgType and, for a set, a tag byte 0x01 followed by OnOff, so a query
 * packs one byte and a set packs three. ackUnpack stores the status byte and, on a longer reply,
 * reads OnOff back.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;
using System.Collections;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Set TCP by high speed report mode
    /// </summary>
    [Serializable]
    public class MsgAppTcpHighSpeed : Message
    {
        private byte sgType;
        /// <summary>
        /// SgType=0, query, SgType=1, set
        /// </summary>
        public byte SgType
        {
            get { return sgType; }
            set { sgType = value; }
        }
        private byte onOff;
        /// <summary>
        ///0=stop report, 1=start report
        /// </summary>
        public byte OnOff
        {
            get { return onOff;}
            set { onOff = value; }
        }

        /// <summary>
        /// construct methods
        /// </summary>
        public MsgAppTcpHighSpeed()
        {
            try
            {

                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 25;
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

            Util.ConvertIntToBitArray(sgType, 8).CopyTo(bitCMD, offset);
            offset += 8;

            // Only SgType 1 adds the parameter; any other value packs just the selector byte,
            // giving w = 1.
            if (1 == sgType)//set
            {
                    Util.ConvertIntToBitArray(0x01, 8).CopyTo(bitCMD, offset);
                    offset += 8;
                    Util.ConvertIntToBitArray(onOff, 8).CopyTo(bitCMD, offset);
                    offset += 8;
            }
            // Trims the scratch buffer to the bits written, for example 24 bits for a set, which
            // become the three bytes of cData.
            bool[] bitData = new bool[offset];
            Array.Copy(bitCMD, 0, bitData, 0, offset);
            cData = Util.ConvertBitArrayToByteArray(bitData);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            Dictionary<byte, string> errorCode = new Dictionary<byte, string>() { { 0x00, "Set successful" }, { 0x01, "Parameter error" } };
            if (cData != null && cData.Length > 0)
            {
                this.RtCode = cData[0];
                if (errorCode.ContainsKey(RtCode))
                {
                    RtMsg = errorCode[RtCode];
                }
                // With three or more bytes, the byte at bits 8 to 15 is read as a tag only to
                // advance offset, and the byte after it becomes OnOff whatever the tag value.
                if (cData.Length > 2)//set parameter
                {
                    BitArray bitBuff = Util.ConvertByteArrayToBitArray(cData);
                    int offset = 8;
                    byte type = (byte)Util.CalculateVal(ref bitBuff, ref offset, 8);
                    onOff = (byte)Util.CalculateVal(ref bitBuff, ref offset, 8);
                }

            }


        }
    }
}
