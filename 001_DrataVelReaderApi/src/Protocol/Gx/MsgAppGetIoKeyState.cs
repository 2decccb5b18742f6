/*
 * Requests key states and reads the reply as consecutive (key, value) byte pairs into a
 * dictionary. The class has no pack override.
 */
using DrataVel.Reader.Api.Utils;
using System.Collections;
using System.Collections.Generic;
namespace DrataVel.Reader.Api.Protocol.Gx
{
	public class MsgAppGetIoKeyState : Message
	{
		private Dictionary<byte, byte> ioKeyPower;
		public Dictionary<byte, byte> IoKeyPower
		{
			get
			{
				return this.ioKeyPower;
			}
			set
			{
				this.ioKeyPower = value;
			}
		}
		public MsgAppGetIoKeyState()
		{
			RuntimeSupport.RuntimeHelper.Initialize();
			try
			{
				this.msgType = new MsgType();
				this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
				this.msgType.msgId = 79;
				this.w = 0;
			}
			catch
			{
			}
		}
		public override void ackUnpack()
		{
			if (this.cData != null && this.cData.Length != 0)
			{
				int iStart = 0;
				BitArray bits = Util.ConvertByteArrayToBitArray(this.cData);
				// An odd trailing byte is dropped. For example, 5 bytes give 2.5, which truncates
				// to 2 pairs.
				int pairCount = (int)((double)this.cData.Length / 2.0);
				for (int i = 0; i < pairCount; i++)
				{
					byte key = (byte)Util.CalculateVal(ref bits, ref iStart, 8);
					byte power = (byte)Util.CalculateVal(ref bits, ref iStart, 8);
					// The dictionary is created only when the first pair arrives. A one-byte reply
					// yields 0 pairs and leaves it null.
					if (this.ioKeyPower == null)
					{
						this.ioKeyPower = new Dictionary<byte, byte>();
					}
					// Dictionary.Add throws if a key repeats. That can happen within one reply, or
					// on a second ackUnpack call on the same instance, because the existing
					// dictionary is reused.
					this.ioKeyPower.Add(key, power);
				}
				this.RtCode = 0;
			}
		}
	}
}
