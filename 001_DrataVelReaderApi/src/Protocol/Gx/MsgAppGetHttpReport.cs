using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
	/// <summary>
	/// Reads the HTTP push settings: five fixed fields (8+16+8+16+8 bits, 7 bytes) followed by
	/// tagged variable-length entries.
	/// </summary>
	public class MsgAppGetHttpReport : Message
	{
		private byte onOff;
		private ushort cycle;
		private byte format;
		private ushort timeout;
		private byte cacheOnOff;
		private List<string> lsUrl;
		private string atmaKey;
		private string atmaOrganization;
		private string atmaTenant;
		private string atmaSitey;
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
		public ushort Cycle
		{
			get
			{
				return this.cycle;
			}
			set
			{
				this.cycle = value;
			}
		}
		public byte Format
		{
			get
			{
				return this.format;
			}
			set
			{
				this.format = value;
			}
		}
		public ushort Timeout
		{
			get
			{
				return this.timeout;
			}
			set
			{
				this.timeout = value;
			}
		}
		public byte CacheOnOff
		{
			get
			{
				return this.cacheOnOff;
			}
			set
			{
				this.cacheOnOff = value;
			}
		}
		public List<string> LsUrl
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
		public string ATMAKey
		{
			get
			{
				return this.atmaKey;
			}
			set
			{
				this.atmaKey = value;
			}
		}
		public string ATMAOrganization
		{
			get
			{
				return this.atmaOrganization;
			}
			set
			{
				this.atmaOrganization = value;
			}
		}
		public string ATMATenant
		{
			get
			{
				return this.atmaTenant;
			}
			set
			{
				this.atmaTenant = value;
			}
		}
		public string ATMASitey
		{
			get
			{
				return this.atmaSitey;
			}
			set
			{
				this.atmaSitey = value;
			}
		}
		public MsgAppGetHttpReport()
		{
			RuntimeSupport.RuntimeHelper.Initialize();
			try
			{
				this.msgType = new MsgType();
				this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
				this.msgType.msgId = 42;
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
				BitArray value = Util.ConvertByteArrayToBitArray(this.cData);
				this.onOff = (byte)((ulong)Util.CalculateVal(ref value, ref iStart, 8));
				this.cycle = (ushort)((ulong)Util.CalculateVal(ref value, ref iStart, 16));
				this.format = (byte)((ulong)Util.CalculateVal(ref value, ref iStart, 8));
				this.timeout = (ushort)((ulong)Util.CalculateVal(ref value, ref iStart, 16));
				this.cacheOnOff = (byte)((ulong)Util.CalculateVal(ref value, ref iStart, 8));
				// Replaced on every parse, so URLs from an earlier reply never carry over.
				this.lsUrl = new System.Collections.Generic.List<string>();
				while (iStart / 8 < this.cData.Length)
				{
					byte b = (byte)((ulong)Util.CalculateVal(ref value, ref iStart, 8));
					// Tags 0 to 2 are all taken as URLs, in the order they arrive; each entry is a
					// tag byte, a 16-bit length and ASCII text.
					if (b < 3)
					{
						ushort num = (ushort)((ulong)Util.CalculateVal(ref value, ref iStart, 16));
						byte[] array = new byte[(int)num];
						// Empty URLs are not added to the list, so the list can hold fewer entries
						// than URL tags.
						if (num > 0)
						{
							Array.Copy(this.cData, iStart / 8, array, 0, (int)num);
							string item = Encoding.ASCII.GetString(array);
							iStart += 8 * (int)num;
							this.lsUrl.Add(item);
						}
					}
					else
					{
						// Tags 17 to 20 fill the four ATMA strings. Any other tag is consumed
						// without a length, so the following bytes are then read as tags.
						switch (b)
						{
						case 17:
					{
						ushort num = (ushort)((ulong)Util.CalculateVal(ref value, ref iStart, 16));
						byte[] array = new byte[(int)num];
						if (num > 0)
						{
							Array.Copy(this.cData, iStart / 8, array, 0, (int)num);
							this.atmaKey = Encoding.ASCII.GetString(array);
							iStart += 8 * (int)num;
						}
						break;
					}
						case 18:
					{
						ushort num = (ushort)((ulong)Util.CalculateVal(ref value, ref iStart, 16));
						byte[] array = new byte[(int)num];
						if (num > 0)
						{
							Array.Copy(this.cData, iStart / 8, array, 0, (int)num);
							this.atmaOrganization = Encoding.ASCII.GetString(array);
							iStart += 8 * (int)num;
						}
						break;
					}
						case 19:
					{
						ushort num = (ushort)((ulong)Util.CalculateVal(ref value, ref iStart, 16));
						byte[] array = new byte[(int)num];
						if (num > 0)
						{
							Array.Copy(this.cData, iStart / 8, array, 0, (int)num);
							this.atmaTenant = Encoding.ASCII.GetString(array);
							iStart += 8 * (int)num;
						}
						break;
					}
						case 20:
					{
						ushort num = (ushort)((ulong)Util.CalculateVal(ref value, ref iStart, 16));
						byte[] array = new byte[(int)num];
						if (num > 0)
						{
							Array.Copy(this.cData, iStart / 8, array, 0, (int)num);
							this.atmaSitey = Encoding.ASCII.GetString(array);
							iStart += 8 * (int)num;
						}
						break;
					}
							}
					}
				}
				this.RtCode = 0;
			}
		}
	}
}
