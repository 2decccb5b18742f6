/*
 * Encodes test command id 0, which turns on a continuous carrier wave on a chosen antenna and
 * frequency cursor, and maps the device's one-byte status to RtCode and RtMsg. Set AntennaNum and
 * FreqCursor before calling pack.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
    #region using

    using DrataVel.Reader.Api.Utils;
    using System;
    using System.Collections.Generic;

    #endregion using

    #region MsgRadioCarrierWave

    /// <summary>
    /// 开全相位连续波
    /// </summary>
    public class MsgTestCarrierWave : Message
    {
        private uint _antennaNum;

        public uint AntennaNum
        {
            get { return _antennaNum; }
            set { _antennaNum = value; }
        }

        private byte _freqCursor;

        public byte FreqCursor
        {
            get
            {
                return _freqCursor;
            }

            set
            {
                _freqCursor = value;
            }
        }

        public MsgTestCarrierWave()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_TEST;
                msgType.msgId = 0;
                w = 0;
            }
            catch { }
        }



        /// <summary>
        /// 报文数据编码
        /// </summary>
        public override void pack()
        {
            bool[] bTempBytes = new bool[Message.BUFFER_SIZE * 8];
            int startIndex = 0;
            // The layout is the antenna number in 32 bits followed by the frequency cursor in 8
            // bits, 40 bits in all; the cursor is a byte, so it always fits its field.
            Util.ConvertIntToBitArray(this._antennaNum, 32).CopyTo(bTempBytes, startIndex);
            startIndex += 32;
            Util.ConvertIntToBitArray(this._freqCursor, 8).CopyTo(bTempBytes, startIndex);
            startIndex += 8;

            // Copies only the 40 bits written, not the whole BUFFER_SIZE scratch array, so cData
            // holds just the payload.
            bool[] bCommand = new bool[startIndex];
            Array.Copy(bTempBytes, 0, bCommand, 0, startIndex);
            this.cData = Util.ConvertBitArrayToByteArray(bCommand);
            this.w = this.cData.Length;
        }
        /// <summary>
        /// 报文数据解码 
        /// </summary>
        public override void ackUnpack()
        {
            Dictionary<byte, string> dictEntrys = new Dictionary<byte, string>
            {
                { 0, "success" },{ 1, "fail" },{2,"Invalid Parameter"},
                {3,"Operation on Invalid Object"}
                ,{4,"Command in Wrong Context"}
            };

            // Codes 0 to 4 have text. A one-byte reply with any other value sets RtCode but not
            // RtMsg, and replies of other lengths are ignored.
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

    #endregion MsgRadioCarrierWave
}
