/*
 * Requests a status value from the device. pack sends no payload, and ackUnpack stores the reply's
 * first byte in state.
 */
using DrataVel.Reader.Api.Utils;
using System.Collections;
namespace DrataVel.Reader.Api.Protocol.Gx
{
	public class MsgAppGetInternetState : Message
	{
		private byte state;
		public byte State
		{
			get
			{
				return this.state;
			}
			set
			{
				this.state = value;
			}
		}
		public MsgAppGetInternetState()
		{
			RuntimeSupport.RuntimeHelper.Initialize();
			try
			{
				this.msgType = new MsgType();
				this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
				this.msgType.msgId = 81;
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
				BitArray bits = Util.ConvertByteArrayToBitArray(this.cData);
				// Only the first byte is read, and any further bytes are ignored.
				this.state = (byte)Util.CalculateVal(ref bits, ref iStart, 8);
				this.RtCode = 0;
			}
		}
	}
}
