using System;
using System.Collections.Generic;
using System.Globalization;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 设置主机当前时间。
    /// </summary>
    public class MsgAppSetReaderTime : Message
    {
        private DateTime readerTime;
        /// <summary>
        /// 系统时间。
        /// </summary>
        public DateTime SystemTime
        {
            get { return this.readerTime; }
            set { this.readerTime = value; }
        }
        /// <summary>
        /// 构造函数。
        /// </summary>
        public MsgAppSetReaderTime() : base()
        {
            // Defaults to the moment of construction, so a message built early and sent later
            // carries that earlier time unless SystemTime is set.
            this.readerTime = DateTime.Now;
            try
            {
                this.msgType = new MsgType();
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                this.msgType.msgId = 0x10;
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

            // Seconds since the Unix epoch in UTC, the reader time (local) taken to UTC first.
            double totalMillSecond = (this.readerTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            // The whole and fractional parts are split from the decimal text form, written with
            // '.' whatever the culture.
            string[] comArray = totalMillSecond.ToString(CultureInfo.InvariantCulture).Split('.');
            uint dwSecond = uint.Parse(comArray[0]);
            // The fraction's first six digits are the microseconds, e.g. 12.5 seconds gives
            // 500000 and 12.005 gives 5000.
            uint dwMillsecond = (comArray.Length > 1) ? uint.Parse((comArray[1] + "00000").Substring(0, 6)) : 0;

            // Payload is eight bytes: the 32-bit seconds field followed by the 32-bit fraction
            // field.
            Util.ConvertIntToBitArray(dwSecond, 32).CopyTo(bitValues, bitOffset);
            bitOffset += 32;
            Util.ConvertIntToBitArray(dwMillsecond, 32).CopyTo(bitValues, bitOffset);
            bitOffset += 32;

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
            // Any reply that is not exactly one byte leaves RtCode and RtMsg unchanged; an
            // unlisted code sets RtCode but not RtMsg.
            Dictionary<byte, string> rtCodeDictionary = new Dictionary<byte, string> 
            { 
                {0x00, "Success"}, 
                {0x01, "Failed" } 
            };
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
