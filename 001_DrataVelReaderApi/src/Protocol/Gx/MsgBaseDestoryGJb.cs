/*
 * Builds the base-category message 99 and reads its one-byte reply. pack() lays out a 32-bit
 * antennaEnable value, then the bytes converted from hexPassword. If a filter is set, it appends a
 * tagged, length-prefixed copy of filter.toBytes(). The packed bytes go to cData and their count
 * goes to w. ackUnpack() handles only a reply of exactly one byte: it stores that byte in RtCode
 * and, for codes 0 to 10, the matching text in RtMsg.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


namespace DrataVel.Reader.Api.Protocol.Gx
{
	[Serializable]
	public class MsgBaseDestoryGJb : Message
	{
		private uint antennaEnable;
		private string hexPassword;
		private ParamEpcFilter filter;

		public uint AntennaEnable
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this.antennaEnable;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				this.antennaEnable = value;
			}
		}

		public string HexPassword
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this.hexPassword;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				this.hexPassword = value;
			}
		}

		public ParamEpcFilter Filter
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this.filter;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				this.filter = value;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public MsgBaseDestoryGJb()
		{
			RuntimeSupport.RuntimeHelper.Initialize();
			try
			{
				this.msgType = new MsgType();
				this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
				this.msgType.msgId = 99;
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
			// Always written as a full 32-bit field, whatever antennaEnable holds.
			Util.ConvertIntToBitArray(this.antennaEnable, 32).CopyTo(bits, index);
			index += 32;
			// The password bytes have no tag or length before them, so their count depends only on
			// what the hex conversion returns.
			byte[] bytes = Util.ConvertHexStringToByteArray(this.hexPassword);
			Util.ConvertByteArrayToBitArray(bytes).CopyTo(bits, index);
			index += 8 * bytes.Length;
			// A null filter leaves this item out. Otherwise the item is tag 1, a 16-bit byte
			// count, then the filter bytes. Example: a 10-byte filter adds 1 + 2 + 10 = 13 bytes.
			if (this.filter != null)
			{
				Util.ConvertIntToBitArray(1u, 8).CopyTo(bits, index);
				index += 8;
				bytes = this.filter.toBytes();
				Util.ConvertIntToBitArray((uint)bytes.Length, 16).CopyTo(bits, index);
				index += 16;
				Util.ConvertByteArrayToBitArray(bytes).CopyTo(bits, index);
				index += 8 * bytes.Length;
			}
			// Only the used bits are kept, so cData ends after the last item and w matches its
			// length.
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
					OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(3502)
				},
				{
					2,
					OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(3548)
				},
				{
					3,
					OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4126)
				},
				{
					4,
					OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4162)
				},
				{
					5,
					OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4200)
				},
				{
					6,
					OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4248)
				},
				{
					7,
					OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4288)
				},
				{
					8,
					OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(3334)
				},
				{
					9,
					OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4326)
				},
				{
					10,
					OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4364)
				}
			};
			// A null cData, or a reply of any length other than one byte, leaves RtCode and RtMsg
			// unchanged.
			if (this.cData != null && this.cData.Length == 1)
			{
				this.RtCode = this.cData[0];
				// Codes above 10 set RtCode but keep the earlier RtMsg.
				if (dictionary.ContainsKey(this.RtCode))
				{
					this.RtMsg = dictionary[this.RtCode];
				}
			}
		}
	}
}
