/*
 * Builds the payload of the base-category command with id 0xE4 and reads back a one-byte result
 * code. pack combines several small rate fields into one byte and two coding fields into another.
 * It sends each combined byte, and InventoryFlag, as an id/value pair unless that byte equals 255,
 * then stores the bytes in cData and their count in w. ackUnpack maps a one-byte reply to RtCode
 * and, for codes 0x00 to 0x05, to RtMsg.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgBaseSetGjbBaseband : Message
    {
	    /// <summary>
	    /// This value occupies bit 7 of the combined rate byte. Only its lowest bit survives the
	    /// shift and byte cast, so a value of 2 contributes nothing.
	    /// </summary>
	    private byte rateBit7;
	    
		public byte RateBit7
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return rateBit7;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				rateBit7 = value;
			}
		}

		
		private byte rateBit6;
		public byte RateBit6
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return rateBit6;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				rateBit6 = value;
			}
		}

		
		/// <summary>
		/// This value is shifted into bits 2 and up of the rate byte without masking. Values above
		/// 15 spill into bits 6 and 7 and merge with RateBit6 and RateBit7.
		/// </summary>
		private byte rateK;
		public byte RateK
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return rateK;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				rateK = value;
			}
		}

		
		/// <summary>
		/// This value is ORed straight into the low bits of the rate byte. Values above 3 overlap
		/// RateK's bits.
		/// </summary>
		private byte rateReverseCoding;
		public byte RateReverseCoding
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return rateReverseCoding;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				rateReverseCoding = value;
			}
		}

		
		/// <summary>
		/// This value forms the upper four bits of the coding byte. Bits above the fourth are cut
		/// off by the byte cast, so 16 contributes nothing.
		/// </summary>
		private byte cin;
		public byte CIN
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return cin;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				cin = value;
			}
		}

		
		/// <summary>
		/// This value forms the lower four bits of the coding byte and is ORed in without masking,
		/// so values above 15 overlap CIN.
		/// </summary>
		private byte ccn;
		public byte CCN
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ccn;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				ccn = value;
			}
		}

		
		private byte inventoryFlag;
		public byte InventoryFlag
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return inventoryFlag;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				inventoryFlag = value;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsgBaseSetGjbBaseband()
        {
			// The defaults give a coding byte of 0x43 (4 << 4 | 3), so it is sent unless changed.
			// The rate fields default to 0, so the rate byte 0x00 is sent as well, and only
			// InventoryFlag starts out omitted.
			cin = 4;  
			ccn = 3;  
			inventoryFlag = 255;  

		    try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = 0xE4;

                w = 0;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 打包数据
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void pack()
        {
            bool[] bits = new bool[BUFFER_SIZE * 8];
            int bitsPos = 0;

			// Example: RateBit7 = 1, RateBit6 = 0, RateK = 3 and RateReverseCoding = 1 give 0x80 |
			// 0x0C | 0x01 = 0x8D.
			byte rateByte = 0;
			rateByte |= (byte)(rateBit7 << 7);
			rateByte |= (byte)(rateBit6 << 6);
			rateByte |= (byte)(rateK << 2);
			rateByte |= rateReverseCoding;
			byte codingByte = 0;
			codingByte |= (byte)(cin << 4);
			codingByte |= ccn;
		    // The combined byte is left out only when it comes to 255, for example RateBit7 = 1,
		    // RateBit6 = 1, RateK = 15 and RateReverseCoding = 3. The rate fields have no separate
		    // "unset" state.
		    if (255 != rateByte)
		    {
			    Util.ConvertIntToBitArray(0x01, 8).CopyTo(bits, bitsPos);
			    bitsPos += 8;
			
                Util.ConvertIntToBitArray(rateByte, 8).CopyTo(bits, bitsPos);
                bitsPos += 8;
		    }
		    if (255 != codingByte)
		    {
			    Util.ConvertIntToBitArray(0x02, 8).CopyTo(bits, bitsPos);
			    bitsPos += 8;
			
                Util.ConvertIntToBitArray(codingByte, 8).CopyTo(bits, bitsPos);
                bitsPos += 8;
		    }
			// InventoryFlag is omitted while it equals 255 and is otherwise sent under id 0x03.
			if (255 != inventoryFlag)  
            {
			    Util.ConvertIntToBitArray(0x03, 8).CopyTo(bits, bitsPos);
			    bitsPos += 8;
			
                Util.ConvertIntToBitArray(inventoryFlag, 8).CopyTo(bits, bitsPos);
                bitsPos += 8;
            }

			
            bool[] nBits = new bool[bitsPos];
			Array.Copy(bits, 0, nBits, 0, bitsPos);
            cData = Util.ConvertBitArrayToByteArray(nBits);
            w = cData.Length;
        }

        /// <summary>
        /// 消息解析ack
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ackUnpack()
        {
            Dictionary<byte, string> RtMsgDic = new Dictionary<byte, string>()
            {
                {0x00, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(3110)},
                {0x01, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4576)},
                {0x02, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4648)},
                {0x03, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4700)},
                {0x04, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(3334)},
                {0x05, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4756)}
            };
            // A null reply, or one not exactly one byte long, leaves RtCode and RtMsg unchanged.
            if (cData != null && cData.Length == 1)
            {
                RtCode = cData[0];

                if (RtMsgDic.ContainsKey(RtCode))
                {
                    RtMsg = RtMsgDic[RtCode];
                }
            }
        }
    }
}
