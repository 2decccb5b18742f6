/*
 * Builds the one-byte request that sets the switch value held in OnOff, and reads the reader's
 * one-byte status reply. The caller sets OnOff, then pack() writes it into cData and sets w. Once
 * the reply has been placed in cData, ackUnpack() turns its byte into RtCode and RtMsg.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 断电保存与恢复。
    /// </summary>
    public class MsgAppSetResume : Message
    {
        /// <summary>
        /// Backs OnOff. It starts at 0 and is sent exactly as set.
        /// </summary>
        private byte onOff;
        /// <summary>
        /// 开关。
        /// 0x00: 关闭
        /// 0x01: 打开
        /// </summary>
        public byte OnOff
        {
            get { return this.onOff; }
            set { this.onOff = value; }
        }
        /// <summary>
        /// 构造函数。
        /// </summary>
        public MsgAppSetResume() : base()
        {
            try
            {
                // Each request carries the application message category and its own message id. w
                // stays zero until pack() fills the payload.
                this.msgType = new MsgType();
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                this.msgType.msgId = 0x17;
                this.w = 0;
            }
            catch (Exception)
            {
            }
        }

        #region Methods
        /// <summary>
        ///  组包。
        /// </summary>
        public override void pack()
        {
            bool[] bitValues = new bool[BUFFER_SIZE * 8];
            int bitOffset = 0;

            // The whole payload is this one byte. Values other than 0x00 and 0x01 are passed
            // through unchanged, because nothing here restricts them.
            Util.ConvertIntToBitArray(this.onOff, 8).CopyTo(bitValues, bitOffset);
            bitOffset += 8;

            bool[] bitUsed = new bool[bitOffset];
            Array.Copy(bitValues, 0, bitUsed, 0, bitOffset);
            this.cData = Util.ConvertBitArrayToByteArray(bitUsed);
            this.w = this.cData.Length;
        }

        /// <summary>
        ///  解析ACK包。
        /// </summary>
        public override void ackUnpack()
        {
            Dictionary<byte, string> rtCodeDictionary = new Dictionary<byte, string> 
            { 
                {0x00, "Success"}, 
                {0x01, "Param Error" } 
            };
            // Only a reply of exactly one byte is read. A code missing from the table still sets
            // RtCode but leaves RtMsg as it was.
            if ((this.cData != null) && (this.cData.Length == 1))
            {
                this.RtCode = this.cData[0];
                if (rtCodeDictionary.ContainsKey(this.RtCode))
                {
                    this.RtMsg = rtCodeDictionary[this.RtCode];
                }
            }
        }

        #endregion
    }
}
