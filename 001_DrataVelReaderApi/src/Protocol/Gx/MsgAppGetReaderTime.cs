using System;
using System.Collections;
using System.Globalization;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
	/// <summary>
	/// 获得读写器系统时间
	/// </summary>
    public class MsgAppGetReaderTime : Message
    {
        #region 属性
        private DateTime systemTime;
        /// <summary>
        /// 系统时间
        /// </summary>
        public DateTime SystemTime { get { return systemTime; } set { systemTime = value; } }
        #endregion

        #region 构造函数
        public MsgAppGetReaderTime()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = (byte)eAppMid.GetReaderTime;
                w = 0;

            }
            catch
            {
            }
        }
        #endregion

        #region 协议组包和解包
        /// <summary>
        ///组发送消息
        /// </summary>
        public override void pack() {
        }

        /// <summary>
        /// 解包消息
        /// </summary>
        public override void ackUnpack()
        {
            if (cData != null && cData.Length > 0)
            {
                int nCurDataSize = 0;
                BitArray data = Util.ConvertByteArrayToBitArray(cData);
                // The first 32 bits are whole seconds since 1970-01-01.
                uint time32 = (uint)Util.CalculateVal(ref data, ref nCurDataSize, 32);
                // The second 32-bit field is divided by 1000 before being used as a fractional
                // part of the seconds.
                uint ms16 = (uint)Util.CalculateVal(ref data, ref nCurDataSize, 32);
                // Seconds from the UTC epoch, turned into local time at that moment, so SystemTime
                // comes out as local time, not UTC.
                DateTime timeStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // The fraction is joined as text, zero-padded to three digits, so 5 ms becomes
                // ".005"; InvariantCulture keeps "." as the decimal point.
                this.systemTime = timeStart.AddSeconds(double.Parse(time32.ToString() + "." + (ms16 / 1000).ToString("D3"), CultureInfo.InvariantCulture)).ToLocalTime();
                this.RtCode = 0;
            }
        }
        #endregion
    }
}
