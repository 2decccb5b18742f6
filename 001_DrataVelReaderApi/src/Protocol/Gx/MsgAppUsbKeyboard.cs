/*
 * Builds and parses the USB keyboard settings message, application category, message id 43.
 * Callers set the properties and call pack(), which turns them into a tagged byte payload in cData
 * and puts its length in w. Once a reply has been placed in cData, ackUnpack() reads the return
 * code and, for longer replies, writes any tagged values back into the same fields. Each field is
 * used for both the request value and the reply value, so after ackUnpack a field holds the
 * reader's value when its tag was present and its earlier value otherwise. On the way out, encode
 * 255 and repeatInterval 65535 mean the item is left out.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;


namespace DrataVel.Reader.Api.Protocol.Gx
{
	public class MsgAppUsbKeyboard : Message
	{
		/// <summary>
		/// Only the value 1 makes pack() append the setting items; any other value sends this
		/// single byte.
		/// </summary>
		private byte rwType;
		private byte onOff;
		private byte encode;
		private string prefix;
		private string suffix;
		private ushort repeatInterval;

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

		public byte Encode
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this.encode;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				this.encode = value;
			}
		}

		public string Prefix
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this.prefix;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				this.prefix = value;
			}
		}

		public string Suffix
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this.suffix;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				this.suffix = value;
			}
		}

		public ushort RepeatInterval
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this.repeatInterval;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				this.repeatInterval = value;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public MsgAppUsbKeyboard()
		{
			RuntimeSupport.RuntimeHelper.Initialize();
			// pack() omits tags 2 and 5 while these fields keep the 255 and 65535 markers. Prefix
			// and suffix start empty, and an empty value is still sent as tag 3 or 4 with a zero
			// length.
			this.encode = 255;
			this.prefix = "";
			this.suffix = "";
			this.repeatInterval = 65535;
			try
			{
				this.msgType = new MsgType();
				this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
				this.msgType.msgId = 43;
				this.w = 0;
			}
			catch
			{
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void pack()
		{
			// Scratch buffer sized to the message maximum and trimmed to index bits at the end.
			// Content longer than BUFFER_SIZE bytes makes CopyTo throw.
			bool[] bits = new bool[8 * Message.BUFFER_SIZE];
			int index = 0;
			Util.ConvertIntToBitArray(this.rwType, 8).CopyTo(bits, index);
			index += 8;
			// Example: rwType 1, onOff 1 and the constructor defaults give the bytes 01, 01 01, 03
			// 00 00, 04 00 00, nine bytes in all. rwType 0 gives the single byte 00.
			if (1 == this.rwType)
			{
				Util.ConvertIntToBitArray(1u, 8).CopyTo(bits, index);
				index += 8;
				Util.ConvertIntToBitArray(this.onOff, 8).CopyTo(bits, index);
				index += 8;
				if (this.encode != byte.MaxValue)
				{
					Util.ConvertIntToBitArray(2u, 8).CopyTo(bits, index);
					index += 8;
					Util.ConvertIntToBitArray(this.encode, 8).CopyTo(bits, index);
					index += 8;
				}
				if (!string.IsNullOrEmpty(this.prefix))
				{
					Util.ConvertIntToBitArray(3u, 8).CopyTo(bits, index);
					index += 8;
					// A 16-bit length comes before the prefix's ASCII bytes, so the reader knows
					// where the next id starts.
					Util.ConvertIntToBitArray((uint)this.prefix.Length, 16).CopyTo(bits, index);
					index += 16;
					byte[] prefixBytes = Encoding.ASCII.GetBytes(this.prefix);
					Util.ConvertByteArrayToBitArray(prefixBytes).CopyTo(bits, index);
					index += prefixBytes.Length * 8;
				}
				else
				{
					// A null or empty prefix still goes out as tag 3 with length zero and no
					// string bytes.
					Util.ConvertIntToBitArray(3u, 8).CopyTo(bits, index);
					index += 8;
					Util.ConvertIntToBitArray(0u, 16).CopyTo(bits, index);
					index += 16;
				}
				if (!string.IsNullOrEmpty(this.suffix))
				{
					Util.ConvertIntToBitArray(4u, 8).CopyTo(bits, index);
					index += 8;
					Util.ConvertIntToBitArray((uint)this.suffix.Length, 16).CopyTo(bits, index);
					index += 16;
					byte[] suffixBytes = Encoding.ASCII.GetBytes(this.suffix);
					Util.ConvertByteArrayToBitArray(suffixBytes).CopyTo(bits, index);
					index += suffixBytes.Length * 8;
				}
				else
				{
					Util.ConvertIntToBitArray(4u, 8).CopyTo(bits, index);
					index += 8;
					Util.ConvertIntToBitArray(0u, 16).CopyTo(bits, index);
					index += 16;
				}
				if (this.repeatInterval != ushort.MaxValue)
				{
					Util.ConvertIntToBitArray(5u, 8).CopyTo(bits, index);
					index += 8;
					Util.ConvertIntToBitArray(this.repeatInterval, 16).CopyTo(bits, index);
					index += 16;
				}
			}
			// Copying only the used bits makes cData exactly the payload length, and w takes that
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
					OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(3334)
				}
			};
			// A null or empty reply leaves RtCode, RtMsg and all setting fields untouched.
			if (this.cData != null && this.cData.Length != 0)
			{
				this.RtCode = this.cData[0];
				// Codes other than 0 and 1 set RtCode but leave RtMsg at its earlier value.
				if (dictionary.ContainsKey(this.RtCode))
				{
					this.RtMsg = dictionary[this.RtCode];
				}
				// Replies of one or two bytes carry only the return code. Tagged items begin at
				// bit 8, right after that code.
				if (this.cData.Length >= 3)
				{
					BitArray bits = Util.ConvertByteArrayToBitArray(this.cData);
					int iStart = 8;
					// Reads id-tagged items until the cursor passes the last byte. Ids other than
					// 1 to 5 are skipped without reading a value, so the next byte is treated as
					// another id.
					while (iStart / 8 < this.cData.Length)
					{
						// CalculateVal takes iStart by ref, and the loop depends on it moving the
						// cursor past each value it reads.
						byte id = (byte)Util.CalculateVal(ref bits, ref iStart, 8);
						switch (id)
						{
						case 1:
							this.onOff = (byte)Util.CalculateVal(ref bits, ref iStart, 8);
							break;
						case 2:
							this.encode = (byte)Util.CalculateVal(ref bits, ref iStart, 8);
							break;
						case 3:
						{
							ushort length = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
							// A zero length leaves prefix at its earlier value instead of clearing
							// it.
							if (length > 0)
							{
								byte[] prefixBytes = new byte[length];
								// iStart is a bit offset, so iStart / 8 gives the byte position of the
								// string start.
								Array.Copy(this.cData, iStart / 8, prefixBytes, 0, length);
								this.prefix = Encoding.ASCII.GetString(prefixBytes);
								// Moves the cursor past the string so the next id is read from the
								// byte after it. A length that runs past the end of cData makes
								// Array.Copy throw before this point.
								iStart += 8 * length;
							}
							break;
						}
						case 4:
						{
							ushort length = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
							if (length > 0)
							{
								byte[] suffixBytes = new byte[length];
								Array.Copy(this.cData, iStart / 8, suffixBytes, 0, length);
								this.suffix = Encoding.ASCII.GetString(suffixBytes);
								iStart += 8 * length;
							}
							break;
						}
						case 5:
							// This value is read as 16 bits, unlike the 8-bit values for ids 1 and
							// 2.
							this.repeatInterval = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
							break;
						}
					}
				}
			}
		}
	}
}
