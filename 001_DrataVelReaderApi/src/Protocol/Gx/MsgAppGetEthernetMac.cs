/*
 * Asks the reader for its Ethernet MAC address and formats the six reply bytes as colon-separated
 * upper-case hex; the constructor sets the application message id, pack adds nothing, and
 * ackUnpack fills EthernetMac.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
	/// <summary>
	/// 获得本地MAC信息
	/// </summary>
    public class MsgAppGetEthernetMac : Message
    {
        #region 属性
        /// <summary>
        /// Null until a six-byte reply is unpacked.
        /// </summary>
        private string ethernetMac;

        /// <summary>
        /// 读写器以太网口的mac值
        /// </summary>
        public string EthernetMac { get { return ethernetMac; } set { ethernetMac = value; } }
        #endregion

        #region 构造函数
        public MsgAppGetEthernetMac()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                // Application class with the GetEthernetMac id; the empty catch swallows any
                // exception raised here.
                msgType.msgId = (byte)eAppMid.GetEthernetMac;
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
            // Any length other than six, including empty, leaves ethernetMac and RtCode as they
            // were.
            if (cData != null && cData.Length == 6)
            {
                // "X2" gives two upper-case hex digits per byte, so bytes 0,26,43,60,77,94 become
                // "00:1A:2B:3C:4D:5E".
                ethernetMac = cData[0].ToString("X2") + ":" + cData[1].ToString("X2") + ":" + cData[2].ToString("X2") + ":" + cData[3].ToString("X2") + ":" + cData[4].ToString("X2") + ":" + cData[5].ToString("X2");
                this.RtCode = 0;
            }
        }

		#endregion
    }
}
