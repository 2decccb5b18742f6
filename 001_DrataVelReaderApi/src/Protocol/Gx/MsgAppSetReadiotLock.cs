/*
 * Builds an application-class request with message id 128 that carries a cabinet number, a lock
 * number and a duration, and reads back the one-byte status the device returns. Callers set the
 * three properties and then call pack, which fills cData with the bit-packed payload and sets w to
 * its length. Once a reply has been placed in cData, ackUnpack turns it into RtCode and RtMsg.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
    #region using

    using DrataVel.Reader.Api.Utils;
    using System;
    using System.Collections.Generic;

    #endregion using




    public class MsgAppSetReadiotLock : Message
    {
        /// <summary>
        /// 柜号
        /// </summary>
        private uint _cabinetNo;
        /// <summary>
        /// 锁号
        /// </summary>
		private uint _lockNo;
        /// <summary>
        /// 持续时长
        /// </summary>
		private uint _delay;
        /// <summary>
        /// 柜号
        /// </summary>
        public uint CabinetNo
        {
            get { return this._cabinetNo; }
            set { this._cabinetNo = value; }
        }

        /// <summary>
        /// 锁号
        /// </summary>
        public uint LockNo
        {
            get { return this._lockNo; }
            set { this._lockNo = value; }
        }

        /// <summary>
        /// 持续时长
        /// </summary>
        public uint Delay
        {
            get { return this._delay; }
            set { this._delay = value; }
        }

        public MsgAppSetReadiotLock()
        {
            try
            {
                this.msgType = new MsgType();
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                // The id, together with the application type bits in mt_8_11, selects this
                // command; w stays 0 until pack sets the payload length.
                this.msgType.msgId = 128;
                this.w = 0;
            }
            catch { }
        }

        public override void pack()
        {
            bool[] bTempBytes = new bool[Message.BUFFER_SIZE * 8];
            int startIndex = 0;
            // Fields go out in the order cabinet, lock, duration, each in 8 bits, so only values 0
            // to 255 have room and the payload is 24 bits.
            Util.ConvertIntToBitArray(this._cabinetNo, 8).CopyTo(bTempBytes, startIndex);
            startIndex += 8;
            Util.ConvertIntToBitArray(this._lockNo, 8).CopyTo(bTempBytes, startIndex);
            startIndex += 8;
            Util.ConvertIntToBitArray(this._delay, 8).CopyTo(bTempBytes, startIndex);
            startIndex += 8;
            // Trims the oversized scratch buffer down to exactly the bits written before they are
            // turned into bytes.
            bool[] bCommand = new bool[startIndex];
            Array.Copy(bTempBytes, 0, bCommand, 0, startIndex);
            this.cData = Util.ConvertBitArrayToByteArray(bCommand);
            this.w = this.cData.Length;
        }

        public override void ackUnpack()
        {
            Dictionary<byte, string> dictEntrys = new Dictionary<byte, string>
            {
                { 0, "success" },{ 1, "failed" }
            };

            // Only a reply of exactly one byte is read; a null cData or any other length leaves
            // RtCode and RtMsg as they were, and a code other than 0 or 1 sets RtCode but not
            // RtMsg.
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
