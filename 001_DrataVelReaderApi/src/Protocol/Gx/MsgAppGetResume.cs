/*
 * Queries whether reading resumes after power loss; the constructor sets the application message
 * id, pack adds nothing, and ackUnpack accepts only a one-byte reply, which it stores in OnOff.
 */
using System.Collections;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx {
	/// <summary>
	/// 获得掉电续读功能是否开启
	/// </summary>
    public class MsgAppGetResume : Message {
		#region 属性
        /// <summary>
        /// Holds the reply byte unchanged; as a byte field it reads 0 until a valid reply is
        /// unpacked.
        /// </summary>
        private byte onOff;
		/// <summary>
		/// 状态值（1热插拔续读开启，0续读关闭）
		/// </summary>
		public byte OnOff { get { return onOff; } set { onOff = value; } }
		#endregion

        #region 构造函数
        public MsgAppGetResume()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                // Application class with the GetResume id; the empty catch swallows any exception
                // raised here.
                msgType.msgId = (byte)eAppMid.GetResume;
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
            if (cData != null)
            {
                // Any other length, including empty, leaves onOff and RtCode untouched.
                if (cData.Length == 1)
                {
                    int nCurDataSize = 0;
                    BitArray data = Util.ConvertByteArrayToBitArray(cData);//1:开启，0：关闭
                    // The 8-bit read takes the whole single byte.
                    onOff = (byte)Util.CalculateVal(ref data, ref nCurDataSize, 8);
                    this.RtCode = 0;
                }
            }
		}

		#endregion
    }
}
