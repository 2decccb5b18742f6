/*
 * Decodes the device's HTTP report settings; pack sends no payload. ackUnpack first reads a fixed
 * header: switch byte, 16-bit cycle, format byte, 16-bit timeout and cache byte, which is 7 bytes
 * or 56 bits. Tagged entries then follow until the cursor reaches the end of cData. Each entry is
 * a tag byte, a 16-bit byte count and ASCII text. Tags below 3 append to lsUrl, while tags 17 to
 * 20 each overwrite one of the four single strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
	public class MsgAppGetHttpReport : Message
	{
		private byte onOff;
		private ushort cycle;
		private byte format;
		private ushort timeout;
		private byte cacheOnOff;
		/// <summary>
		/// ackUnpack replaces this list with a fresh one, so URLs never accumulate across replies.
		/// </summary>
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
		/// <summary>
		/// Empty, so the request carries no payload and w stays 0.
		/// </summary>
		public override void pack()
		{
		}
		public override void ackUnpack()
		{
			if (this.cData != null && this.cData.Length != 0)
			{
				int iStart = 0;
				BitArray bits = Util.ConvertByteArrayToBitArray(this.cData);
				// These header reads have no bounds checks; all five fields are read for any
				// non-empty cData.
				this.onOff = (byte)Util.CalculateVal(ref bits, ref iStart, 8);
				this.cycle = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
				this.format = (byte)Util.CalculateVal(ref bits, ref iStart, 8);
				this.timeout = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
				this.cacheOnOff = (byte)Util.CalculateVal(ref bits, ref iStart, 8);
				this.lsUrl = new System.Collections.Generic.List<string>();
				while (iStart / 8 < this.cData.Length)
				{
					byte tag = (byte)Util.CalculateVal(ref bits, ref iStart, 8);
					// Tags 0, 1 and 2 all count as URLs, so several of them produce several list
					// entries in reply order.
					if (tag < 3)
					{
						ushort length = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
						byte[] urlBytes = new byte[(int)length];
						// A zero-length URL is skipped rather than added as an empty string, so
						// lsUrl can hold fewer entries than URL tags.
						if (length > 0)
						{
							Array.Copy(this.cData, iStart / 8, urlBytes, 0, (int)length);
							string item = Encoding.ASCII.GetString(urlBytes);
							iStart += 8 * (int)length;
							this.lsUrl.Add(item);
						}
					}
					else
					{
						// A tag of 3 or more not listed below consumes only its tag byte. The next
						// byte is then read as a new tag.
						switch (tag)
						{
						case 17:
					{
						ushort length = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
						byte[] keyBytes = new byte[(int)length];
						if (length > 0)
						{
							// The same pattern repeats for each named tag. Copy from the current
							// byte offset, decode as ASCII, then advance the cursor by 8 bits per
							// byte. For example, a 5-byte key moves iStart forward by 40 bits. A
							// later duplicate tag overwrites the earlier value.
							Array.Copy(this.cData, iStart / 8, keyBytes, 0, (int)length);
							this.atmaKey = Encoding.ASCII.GetString(keyBytes);
							iStart += 8 * (int)length;
						}
						break;
					}
						case 18:
					{
						ushort length = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
						byte[] organizationBytes = new byte[(int)length];
						if (length > 0)
						{
							Array.Copy(this.cData, iStart / 8, organizationBytes, 0, (int)length);
							this.atmaOrganization = Encoding.ASCII.GetString(organizationBytes);
							iStart += 8 * (int)length;
						}
						break;
					}
						case 19:
					{
						ushort length = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
						byte[] tenantBytes = new byte[(int)length];
						if (length > 0)
						{
							Array.Copy(this.cData, iStart / 8, tenantBytes, 0, (int)length);
							this.atmaTenant = Encoding.ASCII.GetString(tenantBytes);
							iStart += 8 * (int)length;
						}
						break;
					}
						case 20:
					{
						ushort length = (ushort)Util.CalculateVal(ref bits, ref iStart, 16);
						byte[] siteBytes = new byte[(int)length];
						if (length > 0)
						{
							Array.Copy(this.cData, iStart / 8, siteBytes, 0, (int)length);
							this.atmaSitey = Encoding.ASCII.GetString(siteBytes);
							iStart += 8 * (int)length;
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
