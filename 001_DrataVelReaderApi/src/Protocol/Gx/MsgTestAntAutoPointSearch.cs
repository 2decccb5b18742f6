/*
 * Builds test-class command id 24, which sends an antenna-enable value for automatic point search,
 * and decodes the one-byte status reply into RtCode and RtMsg. Set AntennaEnable before calling
 * pack; a zero value makes pack write nothing.
 */
#region using

using DrataVel.Reader.Api.Utils;
using System;
using System.Collections.Generic;

#endregion using

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgTestAntAutoPointSearch : Message
    {
        private uint _antennaEnable;

        public uint AntennaEnable
        {
            get { return _antennaEnable; }
            set { _antennaEnable = value; }
        }

        public MsgTestAntAutoPointSearch()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_TEST;
                msgType.msgId = 24;
                w = 0;
            }
            catch { }

        }
        /// <summary>
        /// 报文数据编码
        /// </summary>
        public override void pack()
        {
            // With AntennaEnable at 0 no payload is built, so cData and w keep whatever they held
            // before; on a new instance w is 0.
            if (this._antennaEnable > 0)
            {
                bool[] bTempBytes = new bool[8 * Message.BUFFER_SIZE];
                int startIndex = 0;
                Util.ConvertIntToBitArray(1, 8).CopyTo(bTempBytes, startIndex);//CMD LIST SIZE
                startIndex += 8;
                // The enable value goes out as a full 32-bit field after the 8-bit count, 40 bits
                // in all.
                Util.ConvertIntToBitArray(this._antennaEnable, 32).CopyTo(bTempBytes, startIndex);
                startIndex += 32;
                bool[] bCommand = new bool[startIndex];
                Array.Copy(bTempBytes, 0, bCommand, 0, startIndex);
                this.cData = Util.ConvertBitArrayToByteArray(bCommand);
                this.w = this.cData.Length;
            }
        }
        /// <summary>
        /// 报文数据解码 
        /// </summary>
        public override void ackUnpack()
        {
            Dictionary<byte, string> dictEntrys = new Dictionary<byte, string>
            {
                { 0, "success" },
                { 1,"Invalid Parameter"}
            };

            // A null cData or a reply of any length other than one byte is ignored; codes other
            // than 0 and 1 set RtCode but leave RtMsg unchanged.
            if (this.cData != null && this.cData.Length == 1)
            {
                this.RtCode = cData[0];
                if (dictEntrys.ContainsKey(RtCode))
                {
                    this.RtMsg = dictEntrys[this.RtCode];
                }
            }
        }
    }
}
