/*
 * Builds a request that carries one GPI port byte and parses the device's trigger settings from
 * the reply. pack encodes only gpiPort and sets w to the payload's byte count. ackUnpack reads
 * cData in a fixed order with a bit cursor: the start byte, a 16-bit byte count with that many
 * command bytes, and the end byte. After those come an optional delay and upload switch, then
 * tagged fields up to the end. Any field the reply leaves out keeps its earlier value or its
 * constructor default.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
namespace DrataVel.Reader.Api.Protocol.Gx
{
	public class MsgAppGetGpiTrigger : Message
	{
		private byte gpiPort;
		private byte triggerStart;
		private string triggerCommand;
		/// <summary>
		/// Raw bytes of the trigger command, kept in step with triggerCommand by both the
		/// TriggerCommand setter and ackUnpack.
		/// </summary>
		private byte[] btriggerCommand;
		private byte triggerOver;
		private ushort overDelayTime;
		private byte levelUploadSwitch;
		private ushort shake;
		public byte GpiPort
		{
			get
			{
				return this.gpiPort;
			}
			set
			{
				this.gpiPort = value;
			}
		}
		public byte TriggerStart
		{
			get
			{
				return this.triggerStart;
			}
			set
			{
				this.triggerStart = value;
			}
		}
		public string TriggerCommand
		{
			get
			{
				return this.triggerCommand;
			}
			set
			{
				this.triggerCommand = value;
				// A null or empty string leaves BtriggerCommand unchanged, and a string that
				// fails hex conversion throws.
				if (!string.IsNullOrEmpty(this.triggerCommand))
				{
					this.btriggerCommand = Util.ConvertHexStringToByteArray(this.triggerCommand);
				}
			}
		}
		public byte[] BtriggerCommand
		{
			get
			{
				return this.btriggerCommand;
			}
			set
			{
				this.btriggerCommand = value;
			}
		}
		public byte TriggerOver
		{
			get
			{
				return this.triggerOver;
			}
			set
			{
				this.triggerOver = value;
			}
		}
		public ushort OverDelayTime
		{
			get
			{
				return this.overDelayTime;
			}
			set
			{
				this.overDelayTime = value;
			}
		}
		public byte LevelUploadSwitch
		{
			get
			{
				return this.levelUploadSwitch;
			}
			set
			{
				this.levelUploadSwitch = value;
			}
		}
		public ushort Shake
		{
			get
			{
				return this.shake;
			}
			set
			{
				this.shake = value;
			}
		}
		public MsgAppGetGpiTrigger()
		{
			RuntimeSupport.RuntimeHelper.Initialize();
			// These defaults survive when the reply stops early. For example, a reply of start, a
			// zero length and end leaves 65535 and 255.
			this.overDelayTime = 65535;
			this.levelUploadSwitch = 255;
			try
			{
				this.msgType = new MsgType();
				this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
				this.msgType.msgId = 12;
				this.w = 0;
			}
			catch
			{
			}
		}
		public override void pack()
		{
			// The scratch buffer is sized for the largest message, but only the first index bits
			// are copied out, so this single 8-bit field yields a one-byte cData.
			bool[] bits = new bool[Message.BUFFER_SIZE * 8];
			int index = 0;
			Util.ConvertIntToBitArray((int)this.gpiPort, 8).CopyTo(bits, index);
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
				this.triggerStart = (byte)Util.CalculateVal(ref bits, ref iStart, 8);
				ushort length = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
				if (length > 0)
				{
					this.btriggerCommand = new byte[(int)length];
					// iStart / 8 turns the bit cursor into a byte offset. This is exact here
					// because the fields before it are whole bytes: 8 + 16 bits puts the command
					// at byte 3.
					Array.Copy(this.cData, iStart / 8, this.btriggerCommand, 0, (int)length);
					this.triggerCommand = Util.BytesToHexString(this.btriggerCommand);
				}
				// Array.Copy does not move the cursor, so it is advanced here. With length 4,
				// iStart goes from 24 to 56 before the end byte is read.
				iStart += 8 * (int)length;
				this.triggerOver = (byte)Util.CalculateVal(ref bits, ref iStart, 8);
				// The delay and the switch are each read only while unread bits remain, so a
				// shorter reply keeps the defaults.
				if (iStart < this.cData.Length * 8)
				{
					this.overDelayTime = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
				}
				if (iStart < this.cData.Length * 8)
				{
					this.levelUploadSwitch = (byte)Util.CalculateVal(ref bits, ref iStart, 8);
				}
				// Each pass consumes one tag byte. Tag 3 is followed by a 16-bit value; any other
				// tag consumes only its own byte.
				while (iStart / 8 < this.cData.Length)
				{
					byte tag = (byte)Util.CalculateVal(ref bits, ref iStart, 8);
					if (tag == 3)
					{
						this.shake = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
					}
				}
				// RtCode becomes 0 only when a reply payload is present; an empty or null cData
				// leaves it as it was.
				this.RtCode = 0;
			}
		}
	}
}
