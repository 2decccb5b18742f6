/*
 * Decodes a fixed-layout settings reply; pack sends no payload. ackUnpack reads one switch byte
 * and five 16-bit values, which puts the cursor at bit 88 (byte 11). It then reads a 16-bit byte
 * count and that many ASCII bytes into lsUrl. No field is bounds-checked against cData's length.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Text;
namespace DrataVel.Reader.Api.Protocol.Gx
{
	public class MsgAppGetJszy : Message
	{
		private byte onOff;
		private ushort startTime;
		private ushort overTime;
		private ushort stackTime;
		private ushort minReadCount;
		private ushort httpRequestTimeout;
		/// <summary>
		/// This holds one string, filled only from the trailing text field of the reply.
		/// </summary>
		private string lsUrl;
		public byte OnOff
		{
			get
			{
				return this.onOff;
			}
			set
			{
				this.onOff = value;
			}
		}
		public ushort StartTime
		{
			get
			{
				return this.startTime;
			}
			set
			{
				this.startTime = value;
			}
		}
		public ushort OverTime
		{
			get
			{
				return this.overTime;
			}
			set
			{
				this.overTime = value;
			}
		}
		public ushort StackTime
		{
			get
			{
				return this.stackTime;
			}
			set
			{
				this.stackTime = value;
			}
		}
		public ushort MinReadCount
		{
			get
			{
				return this.minReadCount;
			}
			set
			{
				this.minReadCount = value;
			}
		}
		public ushort HttpRequestTimeout
		{
			get
			{
				return this.httpRequestTimeout;
			}
			set
			{
				this.httpRequestTimeout = value;
			}
		}
		public string LsUrl
		{
			get
			{
				return this.lsUrl;
			}
			set
			{
				this.lsUrl = value;
			}
		}
		public MsgAppGetJszy()
		{
			RuntimeSupport.RuntimeHelper.Initialize();
			try
			{
				this.msgType = new MsgType();
				this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
				this.msgType.msgId = 86;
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
				// The read order is fixed and must match the reply byte for byte, because every
				// field after this one is located only by the cursor.
				this.onOff = (byte)Util.CalculateVal(ref bits, ref iStart, 8);
				this.startTime = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
				this.overTime = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
				this.stackTime = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
				this.minReadCount = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
				this.httpRequestTimeout = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
				// Because the preceding fields are all whole bytes, iStart / 8 below is exactly 13
				// once this count has been read.
				ushort length = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
				byte[] urlBytes = new byte[(int)length];
				// A count of 0 leaves lsUrl at its previous value rather than setting it to an
				// empty string.
				if (length > 0)
				{
					Array.Copy(this.cData, iStart / 8, urlBytes, 0, (int)length);
					this.lsUrl = Encoding.ASCII.GetString(urlBytes);
					iStart += 8 * (int)length;
				}
				this.RtCode = 0;
			}
		}
	}
}
