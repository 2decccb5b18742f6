using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Text;
namespace DrataVel.Reader.Api.Protocol.Gx
{
	/// <summary>
	/// Takes no request payload; the reply is a 16-bit length followed by an ASCII host name.
	/// </summary>
	public class MsgAppGetHostName : Message
	{
		private string name;
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
		public MsgAppGetHostName()
		{
			RuntimeSupport.RuntimeHelper.Initialize();
			try
			{
				this.msgType = new MsgType();
				this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
				this.msgType.msgId = 62;
				this.w = 0;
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
			if (this.cData != null && this.cData.Length != 0)
			{
				int iStart = 0;
				BitArray value = Util.ConvertByteArrayToBitArray(this.cData);
				if (iStart / 8 < this.cData.Length)
				{
					ushort num = (ushort)((ulong)Util.CalculateVal(ref value, ref iStart, 16));
					// A zero length leaves Name unchanged.
					if (num > 0)
					{
						byte[] array = new byte[(int)num];
						Array.Copy(this.cData, iStart / 8, array, 0, (int)num);
						this.name = Encoding.ASCII.GetString(array);
						iStart += 8 * (int)num;
					}
				}
				this.RtCode = 0;
			}
		}
	}
}
