/*
 * Builds request payloads for test-category reader messages and parses their replies. Each
 * constructor sets the test category and a per-class id. pack() writes the settable fields, in a
 * fixed order, into a bit buffer of at most BUFFER_SIZE bytes. It trims that buffer to the bits
 * written, converts it to bytes in cData and sets w to the byte count. ackUnpack() parses whatever
 * cData holds when it is called, so it expects reply bytes there rather than the packed request.
 * Util.CalculateVal reads a bit-width value at iStart and advances the cursor, so successive reads
 * must follow the wire order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
	/// <summary>
	/// Request of four fixed bytes plus an optional tagged UpADC byte; the reply may carry a tagged
	/// 16-bit ADC value.
	/// </summary>
	public class MsgTestPowerCalibration : Message
	{
		public byte ChildFreqRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.childFreqRange;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.childFreqRange = value;
			}
		}

		public byte Power
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.power;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.power = value;
			}
		}

		public byte PowerParam
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.powerParam;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.powerParam = value;
			}
		}

		public byte OptionType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.optionType;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.optionType = value;
			}
		}

		public byte UpADC
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.upAdc;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.upAdc = value;
			}
		}

		/// <summary>
		/// Filled only by ackUnpack from a tag-1 reply field; pack never sends it.
		/// </summary>
		public ushort ValueADC
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.valueAdc;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.valueAdc = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MsgTestPowerCalibration()
		{
			try
			{
				// 255 marks UpADC as unset, and pack omits the tagged field while it holds that
				// value. A caller must assign UpADC another value for it to be sent, so 255 itself
				// can never be transmitted.
				this.upAdc = byte.MaxValue;
				// All classes here share the test category, so the msgId (3 here) is what tells
				// these messages apart.
				this.msgType = new MsgType
				{
					mt_8_11 = EnumG.MSG_TYPE_BIT_TEST,
					msgId = 3
				};
				// w mirrors the payload length in bytes and stays zero until pack runs.
				this.w = 0;
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void pack()
		{
			// Scratch buffer large enough for any payload; only the first index bits are kept
			// afterwards.
			bool[] bits = new bool[Message.BUFFER_SIZE * 8];
			int index = 0;
			// Each fixed field takes 8 bits, in the order childFreqRange, power, powerParam,
			// optionType, and that order is the wire layout.
			Util.ConvertIntToBitArray(this.childFreqRange, 8).CopyTo(bits, index);
			index += 8;
			Util.ConvertIntToBitArray(this.power, 8).CopyTo(bits, index);
			index += 8;
			Util.ConvertIntToBitArray(this.powerParam, 8).CopyTo(bits, index);
			index += 8;
			Util.ConvertIntToBitArray(this.optionType, 8).CopyTo(bits, index);
			index += 8;
			// An optional parameter goes out as tag byte 1 followed by its value. Example: upAdc
			// 10 yields six bytes (the four fixed fields, then 1, then 10); left at 255, the
			// payload is four bytes.
			if (255 != this.upAdc)
			{
				Util.ConvertIntToBitArray(1U, 8).CopyTo(bits, index);
				index += 8;
				Util.ConvertIntToBitArray(this.upAdc, 8).CopyTo(bits, index);
				index += 8;
			}
			// Trimming keeps the byte conversion to the written bits only; since every field is
			// whole bytes, index is always a multiple of 8.
			bool[] newBits = new bool[index];
			Array.Copy(bits, 0, newBits, 0, index);
			this.cData = Util.ConvertBitArrayToByteArray(newBits);
			this.w = this.cData.Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ackUnpack()
		{
			// Maps the leading return-code byte to a message; a code outside the table leaves
			// RtMsg as it was.
			Dictionary<byte, string> dictionary = new Dictionary<byte, string>
			{
				{
					0,
					MessageTypeARG.rxRx
				},
				{
					1,
					MessageTypeARG.rxPara
				},
				{
					2,
					MessageTypeARG.rxFlag
				}
			};
			// A null or empty reply leaves RtCode, RtMsg and valueAdc untouched.
			if (this.cData != null && this.cData.Length >= 1)
			{
				this.RtCode = this.cData[0];
				if (dictionary.ContainsKey(this.RtCode))
				{
					this.RtMsg = dictionary[this.RtCode];
				}
				// Tagged fields begin after the return code, at bit 8, and a useful reply needs at
				// least code, tag and a 16-bit value. Each pass reads one tag byte. Tag 1 then
				// consumes 16 more bits into valueAdc, while any other tag consumes only its own
				// byte. The loop stops once iStart reaches the end of cData.
				if (this.cData.Length >= 4)
				{
					int iStart = 8;
					int tag = 0;
					BitArray val = Util.ConvertByteArrayToBitArray(this.cData);
					while (iStart < this.cData.Length * 8)
					{
						tag = (int)Util.CalculateVal(ref val, ref iStart, 8);
						if (1 == tag)
						{
							this.valueAdc = (ushort)Util.CalculateVal(ref val, ref iStart, 16);
						}
					}
				}
			}
		}

		private byte childFreqRange;

		private byte power;

		private byte powerParam;

		private byte optionType;

		private byte upAdc;

		private ushort valueAdc;
	}

	/// <summary>
	/// Query form: the request carries only childFreqRange and power (two bytes), and the reply
	/// supplies all three values, including PowerParam.
	/// </summary>
	public class MsgTestPowerCalibrationGet : Message
	{
		public byte ChildFreqRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.childFreqRange;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.childFreqRange = value;
			}
		}

		public byte Power
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.power;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.power = value;
			}
		}

		public byte PowerParam
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.powerParam;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.powerParam = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MsgTestPowerCalibrationGet()
		{
			try
			{
				this.msgType = new MsgType
				{
					mt_8_11 = EnumG.MSG_TYPE_BIT_TEST,
					msgId = 4
				};
				this.w = 0;
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void pack()
		{
			bool[] bits = new bool[Message.BUFFER_SIZE * 8];
			int index = 0;
			Util.ConvertIntToBitArray(this.childFreqRange, 8).CopyTo(bits, index);
			index += 8;
			Util.ConvertIntToBitArray(this.power, 8).CopyTo(bits, index);
			index += 8;
			bool[] newBits = new bool[index];
			Array.Copy(bits, 0, newBits, 0, index);
			this.cData = Util.ConvertBitArrayToByteArray(newBits);
			this.w = this.cData.Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ackUnpack()
		{
			// This reply has no return-code byte: reading starts at bit 0 with three one-byte
			// values in property order, and RtCode is set to 0 rather than read.
			if (this.cData != null && this.cData.Length != 0)
			{
				int iStart = 0;
				BitArray val = Util.ConvertByteArrayToBitArray(this.cData);
				this.childFreqRange = (byte)Util.CalculateVal(ref val, ref iStart, 8);
				this.power = (byte)Util.CalculateVal(ref val, ref iStart, 8);
				this.powerParam = (byte)Util.CalculateVal(ref val, ref iStart, 8);
				this.RtCode = 0;
			}
		}

		private byte childFreqRange;

		private byte power;

		private byte powerParam;
	}

	/// <summary>
	/// Gain access with id 22, where rwType chooses whether a 16-bit value is sent.
	/// </summary>
	[Serializable]
	public class MsgTestR2000Gain : Message
	{
		public byte RwType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.rwType;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.rwType = value;
			}
		}

		public ushort WriteData
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.writeData;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.writeData = value;
			}
		}

		/// <summary>
		/// Set only by ackUnpack; pack never sends it.
		/// </summary>
		public ushort ReadData
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.readData;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.readData = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MsgTestR2000Gain()
		{
			try
			{
				this.msgType = new MsgType
				{
					mt_8_11 = EnumG.MSG_TYPE_BIT_TEST,
					msgId = 22
				};
				this.w = 0;
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void pack()
		{
			bool[] bits = new bool[8 * Message.BUFFER_SIZE];
			int index = 0;
			Util.ConvertIntToBitArray(this.rwType, 8).CopyTo(bits, index);
			index += 8;
			// rwType 1 appends tag byte 1 and the 16-bit writeData, giving four bytes (type, tag,
			// two data bytes); any other rwType sends the single type byte.
			if (1 == this.rwType)
			{
				Util.ConvertIntToBitArray(1U, 8).CopyTo(bits, index);
				index += 8;
				Util.ConvertIntToBitArray(this.writeData, 16).CopyTo(bits, index);
				index += 16;
			}
			bool[] newBits = new bool[index];
			Array.Copy(bits, 0, newBits, 0, index);
			this.cData = Util.ConvertBitArrayToByteArray(newBits);
			this.w = this.cData.Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ackUnpack()
		{
			// Only codes 0 and 1 have messages for this reply.
			Dictionary<byte, string> dictionary = new Dictionary<byte, string>
			{
				{
					0,
					MessageTypeARG.rxRx
				},
				{
					1,
					MessageTypeARG.rxFlag
				}
			};
			if (this.cData != null && this.cData.Length != 0)
			{
				this.RtCode = this.cData[0];
				if (dictionary.ContainsKey(this.RtCode))
				{
					this.RtMsg = dictionary[this.RtCode];
				}
				// ReadData is parsed only from a reply of exactly four bytes: code, one byte
				// skipped without checking its value, then a 16-bit value. Any other length leaves
				// ReadData as it was.
				if (this.cData.Length == 4)
				{
					BitArray val = Util.ConvertByteArrayToBitArray(this.cData);
					int iStart = 8;
					Util.CalculateVal(ref val, ref iStart, 8);
					this.readData = (ushort)Util.CalculateVal(ref val, ref iStart, 16);
				}
			}
		}

		private byte rwType;

		private ushort writeData;

		private ushort readData;
	}

	/// <summary>
	/// Register access with id 21. It follows the gain message except that a 16-bit start field
	/// follows the type byte, so the payload is three bytes, or six when rwType is 1.
	/// </summary>
	[Serializable]
	public class MsgTestR2000RegisterRW : Message
	{
		public byte RwType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.rwType;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.rwType = value;
			}
		}

		public ushort Start
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.start;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.start = value;
			}
		}

		public ushort WriteData
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.writeData;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.writeData = value;
			}
		}

		public ushort ReadData
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.readData;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.readData = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MsgTestR2000RegisterRW()
		{
			try
			{
				this.msgType = new MsgType
				{
					mt_8_11 = EnumG.MSG_TYPE_BIT_TEST,
					msgId = 21
				};
				this.w = 0;
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void pack()
		{
			bool[] bits = new bool[8 * Message.BUFFER_SIZE];
			int index = 0;
			Util.ConvertIntToBitArray(this.rwType, 8).CopyTo(bits, index);
			index += 8;
			// Start is sent for reads as well as writes, always immediately after the type byte.
			Util.ConvertIntToBitArray(this.start, 16).CopyTo(bits, index);
			index += 16;
			if (1 == this.rwType)
			{
				Util.ConvertIntToBitArray(1U, 8).CopyTo(bits, index);
				index += 8;
				Util.ConvertIntToBitArray(this.writeData, 16).CopyTo(bits, index);
				index += 16;
			}
			bool[] newBits = new bool[index];
			Array.Copy(bits, 0, newBits, 0, index);
			this.cData = Util.ConvertBitArrayToByteArray(newBits);
			this.w = this.cData.Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ackUnpack()
		{
			Dictionary<byte, string> dictionary = new Dictionary<byte, string>
			{
				{
					0,
					MessageTypeARG.rxRx
				},
				{
					1,
					MessageTypeARG.rxFlag
				}
			};
			if (this.cData != null && this.cData.Length != 0)
			{
				this.RtCode = this.cData[0];
				if (dictionary.ContainsKey(this.RtCode))
				{
					this.RtMsg = dictionary[this.RtCode];
				}
				// Same four-byte reply layout as the gain message; the byte after the code is
				// skipped and the last 16 bits become ReadData.
				if (this.cData.Length == 4)
				{
					BitArray val = Util.ConvertByteArrayToBitArray(this.cData);
					int iStart = 8;
					Util.CalculateVal(ref val, ref iStart, 8);
					this.readData = (ushort)Util.CalculateVal(ref val, ref iStart, 16);
				}
			}
		}

		private byte rwType;

		private ushort start;

		private ushort writeData;

		private ushort readData;
	}

	/// <summary>
	/// Request of a 32-bit antennaNum and an 8-bit freqCursor (five bytes); the reply returns a
	/// frequency and an RSSI byte after its return code.
	/// </summary>
	public class MsgTestRssiDetection : Message
	{
		public uint AntennaNum
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.antennaNum;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.antennaNum = value;
			}
		}

		public byte FreqCursor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.freqCursor;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.freqCursor = value;
			}
		}

		public uint Freq
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.freq;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.freq = value;
			}
		}

		public byte Rssi
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.rssi;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.rssi = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MsgTestRssiDetection()
		{
			try
			{
				this.msgType = new MsgType
				{
					mt_8_11 = EnumG.MSG_TYPE_BIT_TEST,
					msgId = 7
				};
				this.w = 0;
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void pack()
		{
			bool[] bits = new bool[Message.BUFFER_SIZE * 8];
			int index = 0;
			Util.ConvertIntToBitArray(this.antennaNum, 32).CopyTo(bits, index);
			index += 32;
			Util.ConvertIntToBitArray(this.freqCursor, 8).CopyTo(bits, index);
			index += 8;
			bool[] newBits = new bool[index];
			Array.Copy(bits, 0, newBits, 0, index);
			this.cData = Util.ConvertBitArrayToByteArray(newBits);
			this.w = this.cData.Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ackUnpack()
		{
			// Five return codes have messages here, more than the register and gain replies
			// define.
			Dictionary<byte, string> dictionary = new Dictionary<byte, string>
			{
				{
					0,
					MessageTypeARG.rxRx
				},
				{
					1,
					MessageTypeARG.rxRspLen
				},
				{
					2,
					MessageTypeARG.rxRspStart
				},
				{
					3,
					MessageTypeARG.rxChksum
				},
				{
					4,
					MessageTypeARG.rxFlag
				}
			};
			if (this.cData != null && this.cData.Length >= 1)
			{
				this.RtCode = this.cData[0];
				if (dictionary.ContainsKey(this.RtCode))
				{
					this.RtMsg = dictionary[this.RtCode];
				}
				// Expected reply: code byte, freq in bits 8–39, rssi in bits 40–47, six bytes in
				// all. These reads run whenever at least one byte is present, without checking
				// RtCode or the reply length first.
				int iStart = 8;
				BitArray val = Util.ConvertByteArrayToBitArray(this.cData);
				this.freq = (uint)Util.CalculateVal(ref val, ref iStart, 32);
				this.rssi = (byte)Util.CalculateVal(ref val, ref iStart, 8);
			}
		}

		private uint antennaNum;

		private byte freqCursor;

		private uint freq;

		private byte rssi;
	}

	/// <summary>
	/// Automatic sweep request with id 10. Fields are antennaNum (32 bits), freqStart and freqEnd
	/// (16 bits each) and mode (8 bits), for nine bytes in all.
	/// </summary>
	public class MsgTestRssiDetectionAuto : Message
	{
		public uint AntennaNum
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.antennaNum;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.antennaNum = value;
			}
		}

		public ushort FreqStart
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.freqStart;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.freqStart = value;
			}
		}

		public ushort FreqEnd
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.freqEnd;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.freqEnd = value;
			}
		}

		public byte Mode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.mode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.mode = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MsgTestRssiDetectionAuto()
		{
			try
			{
				this.msgType = new MsgType
				{
					mt_8_11 = EnumG.MSG_TYPE_BIT_TEST,
					msgId = 10
				};
				this.w = 0;
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void pack()
		{
			bool[] bits = new bool[Message.BUFFER_SIZE * 8];
			int index = 0;
			Util.ConvertIntToBitArray(this.antennaNum, 32).CopyTo(bits, index);
			index += 32;
			Util.ConvertIntToBitArray(this.freqStart, 16).CopyTo(bits, index);
			index += 16;
			Util.ConvertIntToBitArray(this.freqEnd, 16).CopyTo(bits, index);
			index += 16;
			Util.ConvertIntToBitArray(this.mode, 8).CopyTo(bits, index);
			index += 8;
			bool[] newBits = new bool[index];
			Array.Copy(bits, 0, newBits, 0, index);
			this.cData = Util.ConvertBitArrayToByteArray(newBits);
			this.w = this.cData.Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ackUnpack()
		{
			Dictionary<byte, string> dictionary = new Dictionary<byte, string>
			{
				{
					0,
					MessageTypeARG.rxRx
				},
				{
					1,
					MessageTypeARG.rxRspLen
				},
				{
					2,
					MessageTypeARG.rxRspStart
				},
				{
					3,
					MessageTypeARG.rxChksum
				},
				{
					4,
					MessageTypeARG.rxFlag
				}
			};
			// Only the return code is taken from this reply; any later bytes are ignored.
			if (this.cData != null && this.cData.Length >= 1)
			{
				this.RtCode = this.cData[0];
				if (dictionary.ContainsKey(this.RtCode))
				{
					this.RtMsg = dictionary[this.RtCode];
				}
			}
		}

		private uint antennaNum;

		private ushort freqStart;

		private ushort freqEnd;

		private byte mode;
	}
}
