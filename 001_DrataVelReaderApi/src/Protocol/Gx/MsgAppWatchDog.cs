/*
 * Builds and parses the watchdog on/off message, application category, message id 75. pack()
 * writes the rwType byte and, only when rwType is 1, tag 1 followed by onOff. ackUnpack() sets
 * RtCode and RtMsg from the first reply byte. For replies of at least three bytes it also takes
 * onOff from the third byte, so one field carries both the requested value and the value reported
 * back.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Collections.Generic;


namespace DrataVel.Reader.Api.Protocol.Gx
{
	public class MsgAppWatchDog : Message
	{
		private byte rwType;
		private byte onOff;

		public byte RwType
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this.rwType;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				this.rwType = value;
			}
		}

		public byte OnOff
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this.onOff;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				this.onOff = value;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public MsgAppWatchDog()
		{
			RuntimeSupport.RuntimeHelper.Initialize();
			try
			{
				this.msgType = new MsgType();
				this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
				this.msgType.msgId = 75;
				this.w = 0;
			}
			catch
			{
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void pack()
		{
			bool[] bits = new bool[8 * Message.BUFFER_SIZE];
			int index = 0;
			// Example: rwType 1 and onOff 1 pack to 01 01 01. Any other rwType packs to that one
			// byte.
			Util.ConvertIntToBitArray(this.rwType, 8).CopyTo(bits, index);
			index += 8;
			if (1 == this.rwType)
			{
				Util.ConvertIntToBitArray(1u, 8).CopyTo(bits, index);
				index += 8;
				Util.ConvertIntToBitArray(this.onOff, 8).CopyTo(bits, index);
				index += 8;
			}
			bool[] newBits = new bool[index];
			Array.Copy(bits, 0, newBits, 0, index);
			this.cData = Util.ConvertBitArrayToByteArray(newBits);
			this.w = this.cData.Length;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void ackUnpack()
		{
			Dictionary<byte, string> dictionary = new Dictionary<byte, string>
			{
				{
					0,
					OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(3110)
				},
				{
					1,
					OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(3334)
				}
			};
			// A null or empty reply leaves RtCode, RtMsg and onOff as they were. Codes other than
			// 0 and 1 keep the earlier RtMsg.
			if (this.cData != null && this.cData.Length != 0)
			{
				this.RtCode = this.cData[0];
				if (dictionary.ContainsKey(this.RtCode))
				{
					this.RtMsg = dictionary[this.RtCode];
				}
				if (this.cData.Length >= 3)
				{
					BitArray bits = Util.ConvertByteArrayToBitArray(this.cData);
					int iStart = 8;
					// The tag byte at offset 1 is read and discarded without being checked, so
					// onOff always comes from byte 2.
					Util.CalculateVal(ref bits, ref iStart, 8);
					this.onOff = (byte)Util.CalculateVal(ref bits, ref iStart, 8);
				}
			}
		}
	}
}
