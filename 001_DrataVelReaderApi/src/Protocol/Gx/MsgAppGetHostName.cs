/*
 * Requests the host name. pack adds no payload, and ackUnpack reads a 16-bit byte count followed
 * by that many ASCII bytes into name.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Text;
namespace DrataVel.Reader.Api.Protocol.Gx
{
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
		/// <summary>
		/// Empty, so nothing is encoded here and w keeps the 0 set in the constructor.
		/// </summary>
		public override void pack()
		{
		}
		public override void ackUnpack()
		{
			if (this.cData != null && this.cData.Length != 0)
			{
				int iStart = 0;
				BitArray bits = Util.ConvertByteArrayToBitArray(this.cData);
				if (iStart / 8 < this.cData.Length)
				{
					// With a count of 0, name keeps its previous value.
					ushort length = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
					if (length > 0)
					{
						byte[] nameBytes = new byte[(int)length];
						Array.Copy(this.cData, iStart / 8, nameBytes, 0, (int)length);
						this.name = Encoding.ASCII.GetString(nameBytes);
						iStart += 8 * (int)length;
					}
				}
				this.RtCode = 0;
			}
		}
	}
}
