using DrataVel.Reader.Api.Utils;
using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
	/// <summary>
	/// 获取底层库版本号
	/// </summary>
	public class MsgAppGetBaseVersion : Message
	{
		#region 属性
		private byte _ver1;
		/// <summary>
		/// 版本1
		/// </summary>
		public byte Ver1
		{
			get { return _ver1; }
			set { _ver1 = value; }
		}
		private byte _ver2;
		/// <summary>
		/// 版本2
		/// </summary>
		public byte Ver2
		{
			get { return _ver2; }
			set { _ver2 = value; }
		}
		private byte _ver3;
		/// <summary>
		/// 版本3
		/// </summary>
		public byte Ver3
		{
			get { return _ver3; }
			set { _ver3 = value; }
		}
		private byte _ver4;
		/// <summary>
		/// 版本4
		/// </summary>
		public byte Ver4
		{
			get { return _ver4; }
			set { _ver4 = value; }
		}
		/// <summary>
		/// 版本
		/// </summary>
		public string Version
		{
			get { return _ver1.ToString() + "." + _ver2.ToString() + "." + _ver3.ToString() + "." + _ver4.ToString(); }
		}
		#endregion
		public MsgAppGetBaseVersion()
		{
			try
			{
				msgType = new MsgType();
				msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
				msgType.msgId = 0x01;
				w = 0;
			}
			catch
			{
			}
		}
		public override void pack()
		{
		}
		public override void ackUnpack()
		{
            // Only a reply of exactly four bytes is taken; any other length leaves the versions
            // and RtCode untouched.
            if (cData != null && cData.Length == 4)
			{
				_ver1 = cData[0];
				_ver2 = cData[1];
				_ver3 = cData[2];
				_ver4 = cData[3];
				RtCode = 0x00;
			}
		}
	}
}
