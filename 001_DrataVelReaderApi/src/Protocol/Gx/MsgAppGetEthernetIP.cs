/*
 * Requests the reader's Ethernet settings and turns the reply into text. The constructor fixes the
 * application message id, pack adds nothing, and ackUnpack reads the payload through a bit view
 * with a running bit position. It takes one byte for the automatic-IP switch, then four bytes each
 * for address, mask, gateway and two DNS servers, joining each group of four in dotted-decimal
 * form. The properties keep their defaults until ackUnpack runs, and RtCode is set to 0 only after
 * a non-empty payload has been read.
 */
using System;
using System.Collections;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
	/// <summary>
	/// 获得本地IP信息
	/// </summary>
    public class MsgAppGetEthernetIP : Message
    {
        #region 属性
        /// <summary>
        /// First byte of the reply payload, stored as read; the property comment gives 0 as off and
        /// 1 as on.
        /// </summary>
        private Byte autoIp;
        /// <summary>
        /// 自动获取IP：
        /// 0 关闭
        /// 1 启用
        /// </summary>
        public Byte AutoIp { get { return autoIp; } set { autoIp = value; } }

        private string ip;
        /// <summary>
        /// IP地址
        /// </summary>
        public string IP { get { return ip; } set { ip = value; } }

        private string mask;
        /// <summary>
        /// 子网掩码
        /// </summary>
        public string Mask { get { return mask; } set { mask = value; } }

        /// <summary>
        /// Payload bytes 9 to 12 in dotted form.
        /// </summary>
        private string gateway;
        /// <summary>
        /// 默认网关
        /// </summary>
        public string Gateway { get { return gateway; } set { gateway = value; } }

        /// <summary>
        /// Payload bytes 13 to 16 in dotted form.
        /// </summary>
        private string dns1;
        /// <summary>
        /// 首DNS
        /// </summary>
        public string Dns1 { get { return dns1; } set { dns1 = value; } }

        /// <summary>
        /// Payload bytes 17 to 20, the last of the 21 bytes ackUnpack reads.
        /// </summary>
        private string dns2;
        /// <summary>
        /// 副DNS
        /// </summary>
        public string Dns2 { get { return dns2; } set { dns2 = value; } }
        #endregion

        #region 构造函数
        public MsgAppGetEthernetIP()
        {
            try
            {
                // Marks the message as application class with the GetEthernetIP id; the empty
                // catch swallows any exception raised while doing so.
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = (byte)eAppMid.GetEthernetIP;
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
            // Only a null or empty payload is turned away here; the reads below take 21 bytes in
            // this fixed order.
            if (cData != null && cData.Length > 0)
            {
                int nCurDataSize = 0;
                // nCurDataSize is the bit position shared by every CalculateVal call, each of
                // which moves it on by the width it reads.
                BitArray data = Util.ConvertByteArrayToBitArray(cData);
                autoIp = (byte)Util.CalculateVal(ref data, ref nCurDataSize, 8);
                // C# evaluates the concatenation left to right, so the four octets land in payload
                // order.
                ip = ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString() + "."
                + ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString() + "."
                + ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString() + "."
                + ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString();
                mask = ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString() + "."
                + ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString() + "."
                + ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString() + "."
                + ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString();
                gateway = ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString() + "."
                + ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString() + "."
                + ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString() + "."
                + ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString();
                dns1 = ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString() + "."
                + ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString() + "."
                + ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString() + "."
                + ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString();
                dns2 = ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString() + "."
                + ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString() + "."
                + ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString() + "."
                + ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString();
                // Reached only after every field has been assigned, so 0 here marks a parsed
                // reply.
                this.RtCode = 0;
            }

        }

		#endregion
    }
}
