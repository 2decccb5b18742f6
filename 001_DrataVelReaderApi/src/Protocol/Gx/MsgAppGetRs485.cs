/*
 * Reads the RS-485 port settings from the reader. The constructor sets the application message id
 * and a 255 placeholder baud code, pack adds nothing, and ackUnpack takes exactly two bytes,
 * address first and baud code second.
 */
using System;
using System.Collections;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
	/// <summary>
	/// 返回485端口配置信息
	/// </summary>
    public class MsgAppGetRs485 : Message
    {
        #region 属性
        /// <summary>
        /// First reply byte; left at 0 if no valid reply arrives.
        /// </summary>
        private byte address;
        /// <summary>
        /// 485端口设置的地址
        /// </summary>
        public byte Address { get { return address; } set { address = value; } }
        /// <summary>
        /// Holds the raw code, not a bit rate; the placeholder 255 lies outside the listed codes 0
        /// to 7.
        /// </summary>
        private byte baudRate;
        /// <summary>
        /// 端口波特率。
        /// 0×00 = 1200 bps
        /// 0×01 = 2400 bps
        /// 0×02 = 4800 bps
        /// 0×03 = 9600 bps
        /// 0×04 = 19200 bps
        /// 0×05 = 38400 bps 
        /// 0×06 = 57600 bps
        /// 0×07 = 115200 bps
        /// </summary>
        public byte BaudRate { get { return baudRate; } set { baudRate = value; } }
        #endregion

        #region 构造函数
        public MsgAppGetRs485()
        {
            // 255 survives when no two-byte reply is unpacked, which sets it apart from code 0
            // (1200 bps).
            baudRate = Byte.MaxValue;
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = (byte)eAppMid.GetRs485;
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
		///解包消息
		/// </summary>
		public override void ackUnpack() {
            // A reply of any other length leaves both fields and RtCode as they were.
            if (cData != null && cData.Length == 2)
            {
                int nCurDataSize = 0;
                BitArray data = Util.ConvertByteArrayToBitArray(cData);

                address = (byte)Util.CalculateVal(ref data, ref nCurDataSize, 8);
                // The second byte is the baud code, so 0x01,0x03 gives address 1 at code 3, which
                // the property comment lists as 9600 bps.
                baudRate = (byte)Util.CalculateVal(ref data, ref nCurDataSize, 8);

                // Set only after both bytes are read.
                this.RtCode = 0;
            }
        }
		#endregion
    }
}
