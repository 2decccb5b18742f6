/*
 * Asks the device for one GPS item chosen by a type byte and decodes the reply as text. pack
 * writes itemType as the 8-bit payload, and ackUnpack reads a 16-bit byte count followed by that
 * many ASCII bytes into itemValue.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Text;
namespace DrataVel.Reader.Api.Protocol.Gx
{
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
			bool[] bits = new bool[Message.BUFFER_SIZE * 8];
			int index = 0;
			// The payload is this single byte, so w ends up as 1.
			Util.ConvertIntToBitArray((int)this.itemType, 8).CopyTo(bits, index);
			index += 8;
			bool[] newBits = new bool[index];
			Array.Copy(bits, 0, newBits, 0, index);
			this.cData = Util.ConvertBitArrayToByteArray(newBits);
			this.w = this.cData.Length;
		}
		public override void ackUnpack()
		{
			if (this.cData != null && this.cData.Length != 0)
			{
				int iStart = 0;
				BitArray bits = Util.ConvertByteArrayToBitArray(this.cData);
				if (iStart / 8 < this.cData.Length)
				{
					// The count is in bytes. A count of 0 leaves itemValue unchanged, for example
					// null on a fresh instance.
					ushort length = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
					if (length > 0)
					{
						byte[] itemBytes = new byte[(int)length];
						Array.Copy(this.cData, iStart / 8, itemBytes, 0, (int)length);
						this.itemValue = Encoding.ASCII.GetString(itemBytes);
						// This moves the cursor past the text, though nothing is read after it.
						iStart += 8 * (int)length;
					}
				}
				this.RtCode = 0;
			}
		}
	}
}
