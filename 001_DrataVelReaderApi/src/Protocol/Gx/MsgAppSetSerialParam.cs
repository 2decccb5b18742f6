/*
 * Builds the request that sends a single baud-rate index byte to the reader, and reads back a
 * one-byte status. pack() writes the index as the whole payload. ackUnpack() maps a 0x01 reply to
 * the message that the rate could not be set and the default will be used.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 设置串口参数。
    /// </summary>
    public class MsgAppSetSerialParam : Message
    {
        /// <summary>
        /// Backs BaudrateIndex. It is 0 until the caller sets it, and it is sent as given.
        /// </summary>
        private byte baudRate;
        /// <summary>
        /// 波特率索引。
        /// </summary>
        public byte BaudrateIndex
        {
            get { return this.baudRate; }
            set { this.baudRate = value; }
        }
        /// <summary>
        /// 构造函数。
        /// </summary>
        public MsgAppSetSerialParam() : base()
        {
            try
            {
                this.msgType = new MsgType();
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                this.msgType.msgId = 0x02;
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
            // The payload is built directly as one byte, without the bit-array path the other
            // requests use. w is fixed at 1 to match.
            cData = new byte[1];
            cData[0] = this.baudRate;
            w = 1;
        }

        /// <summary>
        ///  解析ACK包。
        /// </summary>
        public override void ackUnpack()
        {
            Dictionary<byte, string> rtCodeDictionary = new Dictionary<byte, string> 
            { 
                {0x00, "Success"}, 
                {0x01, "Fail to set this baud-rate, the default rate will be used" } 
            };
            // Only a one-byte reply is read. A code outside the table sets RtCode but not RtMsg.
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
