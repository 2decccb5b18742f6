/*
 * Builds the payload of the base-category command with id 0x05 and reads back its one-byte result.
 * The payload says whether the reader chooses frequencies itself and can list which frequency
 * entries (ListFreqCursor) to use. The caller sets the properties and calls pack, which fills
 * cData and w. ackUnpack then turns a one-byte reply into RtCode and RtMsg.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgBaseSetFrequency : Message
    {
	    private bool automatically;
	    
		public bool Automatically
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return automatically;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				automatically = value;
			}
		}

		
		/// <summary>
		/// A null or empty list means no frequency list is sent. Otherwise each entry is written as
		/// one byte, in list order.
		/// </summary>
		private List<byte> listFreqCursor;
		public List<byte> ListFreqCursor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return listFreqCursor;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				listFreqCursor = value;
			}
		}

		
		/// <summary>
		/// Only 0 is sent, as the pair 0x02, 0. The default 1 leaves the pair out.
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsgBaseSetFrequency()
        {
			isPersistence = 1;  

		    try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = 0x05;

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

			// The automatic flag is the only field always present. It is written as 0x01 or 0x00
			// ahead of any id/value pair.
			Util.ConvertIntToBitArray((byte)(automatically ? 0x01 : 0x00), 8).CopyTo(bits, bitsPos);
			bitsPos += 8;

		    // Example: Automatically false, ListFreqCursor {3, 7} and IsPersistence 0 give 8 + 8 +
		    // 16 + 2×8 + 8 + 8 = 64 bits. In order these are the flag, id 0x01, the count 2 in 16
		    // bits, bytes 3 and 7, then id 0x02 and 0. The list length is bounded by BUFFER_SIZE,
		    // since CopyTo throws ArgumentException once a write would run past the buffer.
		    if (listFreqCursor != null && listFreqCursor.Count > 0)
		    {
			    Util.ConvertIntToBitArray(0x01, 8).CopyTo(bits, bitsPos);
			    bitsPos += 8;

			    Util.ConvertIntToBitArray((uint)listFreqCursor.Count, 16).CopyTo(bits, bitsPos);
			    bitsPos += 16;
			    foreach (byte st in listFreqCursor)
			    {
				    Util.ConvertIntToBitArray(st, 8).CopyTo(bits, bitsPos);
				    bitsPos += 8;
			    }
		    }
		    if (isPersistence == 0)
		    {
			    Util.ConvertIntToBitArray(0x02, 8).CopyTo(bits, bitsPos);
			    bitsPos += 8;

			    Util.ConvertIntToBitArray((uint)isPersistence, 8).CopyTo(bits, bitsPos);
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
                {0x01, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4974)},
                {0x02, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(5090)},
                {0x03, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(3334)},
                {0x04, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4756)}
            };
            // The known codes here are 0x00 to 0x04. Any other code, or a reply not exactly one
            // byte long, leaves RtMsg unchanged.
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
