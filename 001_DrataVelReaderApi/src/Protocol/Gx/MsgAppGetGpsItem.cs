using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Text;
namespace DrataVel.Reader.Api.Protocol.Gx
{
	/// <summary>
	/// Asks for one GPS item by its type byte; the reply is a 16-bit length followed by that many
	/// ASCII bytes.
	/// </summary>
	public class MsgAppGetGpsItem : Message
	{
		private byte itemType;
		private string itemValue;
		public byte ItemType
		{
			get
			{
				return this.itemType;
			}
			set
			{
				this.itemType = value;
			}
		}
		public string ItemValue
		{
			get
			{
				return this.itemValue;
			}
			set
			{
				this.itemValue = value;
			}
		}
		public MsgAppGetGpsItem()
		{
			RuntimeSupport.RuntimeHelper.Initialize();
			try
			{
				this.msgType = new MsgType();
				this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
				this.msgType.msgId = 77;
				this.w = 0;
			}
			catch
			{
			}
		}
		public override void pack()
		{
			bool[] array = new bool[Message.BUFFER_SIZE * 8];
			int num = 0;
			Util.ConvertIntToBitArray((int)this.itemType, 8).CopyTo(array, num);
			num += 8;
			bool[] array2 = new bool[num];
			Array.Copy(array, 0, array2, 0, num);
			this.cData = Util.ConvertBitArrayToByteArray(array2);
			this.w = this.cData.Length;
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
					// A zero length leaves ItemValue as it was, null on a fresh instance.
					if (num > 0)
					{
						byte[] array = new byte[(int)num];
						Array.Copy(this.cData, iStart / 8, array, 0, (int)num);
						this.itemValue = Encoding.ASCII.GetString(array);
						iStart += 8 * (int)num;
					}
				}
				this.RtCode = 0;
			}
		}
	}
}
