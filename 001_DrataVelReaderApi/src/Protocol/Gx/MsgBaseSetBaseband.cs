/*
 * Builds the payload of a base-category command that carries up to eleven optional one-byte
 * settings plus a persistence marker, and reads the reader's one-byte reply code. Each setting
 * starts at a sentinel value, 254 for BaseSpeed and 255 for the rest, which pack treats as "do not
 * send". Callers set only the properties they want sent and then call pack, which fills cData and
 * w. Each sent setting becomes an id byte followed by its value, in fixed id order 0x01 to 0x0B,
 * with the persistence pair last. After a reply lands in cData, ackUnpack turns its single byte
 * into RtCode and, for known codes, RtMsg.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgBaseSetBaseband : Message
    {
	    /// <summary>
	    /// pack skips this field only while it holds 254, so unlike the other byte settings a value
	    /// of 255 is sent. Any value other than 254 goes out under id 0x01.
	    /// </summary>
	    private byte baseSpeed;
	    
		public byte BaseSpeed
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return baseSpeed;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				baseSpeed = value;
			}
		}

		
		private byte qValue;
		public byte QValue
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return qValue;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				qValue = value;
			}
		}

		
		private byte session;
		public byte Session
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return session;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				session = value;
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

		
		/// <summary>
		/// Only 0 is sent, as the pair 0xFF, 0. The default 1 and any other value leave the pair
		/// out of the payload.
		/// </summary>
		private int isPersistence;         
		public int IsPersistence
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return isPersistence;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isPersistence = value;
			}
		}

		
		private byte tari;
		public byte Tari
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return tari;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				tari = value;
			}
		}

		
		private byte dr;
		public byte DR
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return dr;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				dr = value;
			}
		}

		
		private byte rtcal;
		public byte RTcal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return rtcal;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				rtcal = value;
			}
		}

		
		private byte trcal;
		public byte TRcal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return trcal;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				trcal = value;
			}
		}

		
		private byte pw;
		public byte PW
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return pw;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				pw = value;
			}
		}

		
		private byte mDepth;
		public byte MDepth
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mDepth;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				mDepth = value;
			}
		}

		
		private byte miller;
		public byte Miller
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return miller;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				miller = value;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsgBaseSetBaseband()
        {
			// These sentinels are what make every setting optional: pack compares each field with
			// the same value set here. Changing one of these constants without the matching test
			// in pack would start sending or hide that setting.
			baseSpeed = 254;  
			qValue = 255;  
			session = 255;  
			inventoryFlag = 255;  
			isPersistence = 1;  
			tari = 255;  
			dr = 255;  
			rtcal = 255;  
			trcal = 255;  
			pw = 255;  
			mDepth = 255;  
			miller = 255;  

		    try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                // Message id 0x0B within the base category is what the reader uses to pick this
                // command.
                msgType.msgId = 0x0B;

                // The payload length stays 0 until pack runs and sets it from cData.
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
            // This scratch buffer is sized from the base message's BUFFER_SIZE. The most this
            // method writes is twelve id/value pairs, 192 bits, and Array.CopyTo throws
            // ArgumentException if a write runs past the buffer.
            bool[] bits = new bool[BUFFER_SIZE * 8];
            int bitsPos = 0;

			// Each block below writes an 8-bit id and then the 8-bit value, advancing bitsPos by
			// 16. The blocks run in id order, so the payload order never depends on the order in
			// which properties were set.
			if (254 != baseSpeed)  
            {
			    Util.ConvertIntToBitArray(0x01, 8).CopyTo(bits, bitsPos);
			    bitsPos += 8;
			
                Util.ConvertIntToBitArray(baseSpeed, 8).CopyTo(bits, bitsPos);
                bitsPos += 8;
            }
			// Example: with only QValue = 4 and Session = 1 changed, just the 0x02 and 0x03 blocks
			// run, giving the pairs 0x02, 4 and 0x03, 1. bitsPos then ends at 32, and every other
			// field adds nothing.
			if (255 != qValue)  
            {
			    Util.ConvertIntToBitArray(0x02, 8).CopyTo(bits, bitsPos);
			    bitsPos += 8;
			
                Util.ConvertIntToBitArray(qValue, 8).CopyTo(bits, bitsPos);
                bitsPos += 8;
            }
			if (255 != session)  
            {
			    Util.ConvertIntToBitArray(0x03, 8).CopyTo(bits, bitsPos);
			    bitsPos += 8;
			
                Util.ConvertIntToBitArray(session, 8).CopyTo(bits, bitsPos);
                bitsPos += 8;
            }
			if (255 != inventoryFlag)  
            {
			    Util.ConvertIntToBitArray(0x04, 8).CopyTo(bits, bitsPos);
			    bitsPos += 8;
			
                Util.ConvertIntToBitArray(inventoryFlag, 8).CopyTo(bits, bitsPos);
                bitsPos += 8;
            }
			if (255 != tari)  
            {
			    Util.ConvertIntToBitArray(0x05, 8).CopyTo(bits, bitsPos);
			    bitsPos += 8;
			
                Util.ConvertIntToBitArray(tari, 8).CopyTo(bits, bitsPos);
                bitsPos += 8;
            }
			if (255 != dr)  
            {
			    Util.ConvertIntToBitArray(0x06, 8).CopyTo(bits, bitsPos);
			    bitsPos += 8;
			
                Util.ConvertIntToBitArray(dr, 8).CopyTo(bits, bitsPos);
                bitsPos += 8;
            }
			if (255 != rtcal)  
            {
			    Util.ConvertIntToBitArray(0x07, 8).CopyTo(bits, bitsPos);
			    bitsPos += 8;
			
                Util.ConvertIntToBitArray(rtcal, 8).CopyTo(bits, bitsPos);
                bitsPos += 8;
            }
			if (255 != trcal)  
            {
			    Util.ConvertIntToBitArray(0x08, 8).CopyTo(bits, bitsPos);
			    bitsPos += 8;
			
                Util.ConvertIntToBitArray(trcal, 8).CopyTo(bits, bitsPos);
                bitsPos += 8;
            }
			if (255 != pw)  
            {
			    Util.ConvertIntToBitArray(0x09, 8).CopyTo(bits, bitsPos);
			    bitsPos += 8;
			
                Util.ConvertIntToBitArray(pw, 8).CopyTo(bits, bitsPos);
                bitsPos += 8;
            }
			if (255 != mDepth)  
            {
			    Util.ConvertIntToBitArray(0x0A, 8).CopyTo(bits, bitsPos);
			    bitsPos += 8;
			
                Util.ConvertIntToBitArray(mDepth, 8).CopyTo(bits, bitsPos);
                bitsPos += 8;
            }
			if (255 != miller)  
            {
			    Util.ConvertIntToBitArray(0x0B, 8).CopyTo(bits, bitsPos);
			    bitsPos += 8;
			
                Util.ConvertIntToBitArray(miller, 8).CopyTo(bits, bitsPos);
                bitsPos += 8;
            }

		    // The persistence pair uses id 0xFF and always carries the value 0, because this
		    // branch is entered only when isPersistence is 0.
		    if (isPersistence == 0)
		    {
			    Util.ConvertIntToBitArray(0xFF, 8).CopyTo(bits, bitsPos);
			    bitsPos += 8;

			    Util.ConvertIntToBitArray((uint)isPersistence, 8).CopyTo(bits, bitsPos);
			    bitsPos += 8;
		    }

			
            // The bit array is trimmed to the bits actually written, so cData holds only the
            // pairs. With every field at its sentinel, bitsPos is 0 and cData comes from an empty
            // bit array.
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
            // Maps the reader's result codes 0x00 to 0x06 to message text. The table is rebuilt on
            // each call.
            Dictionary<byte, string> RtMsgDic = new Dictionary<byte, string>()
            {
                {0x00, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(3110)},
                {0x01, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4576)},
                {0x02, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4922)},
                {0x03, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4648)},
                {0x04, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4700)},
                {0x05, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(3334)},
                {0x06, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4756)}
            };
            // A null cData, or a reply of any length other than one byte, leaves RtCode and RtMsg
            // as they were.
            if (cData != null && cData.Length == 1)
            {
                RtCode = cData[0];

                // Codes outside the table still set RtCode but leave RtMsg untouched.
                if (RtMsgDic.ContainsKey(RtCode))
                {
                    RtMsg = RtMsgDic[RtCode];
                }
            }
        }
    }
}
