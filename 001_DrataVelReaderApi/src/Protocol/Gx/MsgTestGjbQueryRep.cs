/*
 * Encodes one antenna number and one frequency-point cursor as a test-category request and
 * interprets a one-byte answer. State flows through the inherited cData and w. pack overwrites
 * cData with the 40-bit payload and sets w to its length. ackUnpack later expects cData to hold
 * the reply.
 */
using DrataVel.Reader.Api.Utils;
using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Test command for one antenna and frequency point; msgId 0x2E in the test category picks
    /// this test.
    /// </summary>
    public class MsgTestGjbQueryRep : Message
    {
        private UInt32 antennaNum;
        private Byte freqCursor;

        /// <summary>
        /// 天线号
        /// </summary>
        public UInt32 AntennaNum
        {
            get { return antennaNum; }
            set { antennaNum = value; }
        }

        /// <summary>
        /// 调频点游标
        /// </summary>
        public Byte FreqCursor
        {
            get { return freqCursor; }
            set { freqCursor = value; }
        }

        public MsgTestGjbQueryRep()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_TEST;
                msgType.msgId = 0x2E;
                w = 0;
            }
            catch { }
        }

        public override void pack()
        {
            // pack assumes BUFFER_SIZE * 8 is at least 40, or the copies below would not fit.
            Boolean[] bits = new Boolean[BUFFER_SIZE * 8];
            Int32 iBit = 0;
            // Bits 0 to 31 carry the antenna number; any UInt32 is accepted.
            Util.ConvertIntToBitArray(antennaNum, sizeof(UInt32) * 8).CopyTo(bits, iBit);
            iBit += sizeof(UInt32) * 8;
            // Bits 32 to 39 carry the cursor, so iBit ends at 40.
            Util.ConvertIntToBitArray(freqCursor, sizeof(Byte) * 8).CopyTo(bits, iBit);
            iBit += sizeof(Byte) * 8;

            Boolean[] BitsInUse = new Boolean[iBit];
            Array.Copy(bits, 0, BitsInUse, 0, iBit);

            cData = Util.ConvertBitArrayToByteArray(BitsInUse);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            System.Collections.Generic.Dictionary<byte, string> dicErrCode = new System.Collections.Generic.Dictionary<byte, string>()
        {
            { 0, "成功" },
            { 1, "射频开启失败" },
            { 2, "射频关闭失败" },
            { 3, "射频无跳变" },
            { 4, "测试时间太短" }
        };
            // Example: reply {4} gives RtCode 4 and the matching text, and reply {7} gives RtCode
            // 7 with RtMsg left from before. A two-byte reply is ignored.
            if (cData != null && cData.Length == 1)
            {
                this.RtCode = cData[0];
                if (dicErrCode.ContainsKey(RtCode))
                {
                    this.RtMsg = dicErrCode[RtCode];
                }
            }
        }
    }
}
