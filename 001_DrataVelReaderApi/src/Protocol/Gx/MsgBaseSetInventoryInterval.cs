/*
 * Builds the payload of the base-category command with id 0xEA and reads back a one-byte result.
 * The payload switches a timed inventory interval on or off and, when on, carries two 16-bit
 * times. pack writes OnOff first and adds the two id/value pairs only when OnOff is 0x01, then
 * stores the bytes in cData and their count in w. ackUnpack maps a one-byte reply to RtCode and,
 * for codes 0x00 to 0x03, to RtMsg.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgBaseSetInventoryInterval : Message
    {
	    /// <summary>
	    /// Only 0x01 makes pack send the two times. The default 0, and every other value, send this
	    /// byte alone.
	    /// </summary>
	    private byte onOff;
	    
		public byte OnOff
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return onOff;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				onOff = value;
			}
		}

		
		/// <summary>
		/// This value is sent as 16 bits under id 0x01, and only when OnOff is 0x01. Setting it
		/// while OnOff is anything else has no effect on the payload.
		/// </summary>
		private ushort intervalTime;
		public ushort IntervalTime
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return intervalTime;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				intervalTime = value;
			}
		}

		
		private ushort inventoryTime;
		public ushort InventoryTime
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return inventoryTime;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				inventoryTime = value;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsgBaseSetInventoryInterval()
        {
		    try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = 0xEA;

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

			Util.ConvertIntToBitArray(onOff, 8).CopyTo(bits, bitsPos);
			bitsPos += 8;
			// Example: OnOff = 1 gives 8 + 8 + 16 + 8 + 16 = 56 bits, in the order OnOff, id 0x01,
			// IntervalTime, id 0x02, InventoryTime. With OnOff = 0 the payload is 8 bits.
			if (onOff == 0x01)
			{
				Util.ConvertIntToBitArray(0x01, 8).CopyTo(bits, bitsPos);
				bitsPos += 8;

				Util.ConvertIntToBitArray(intervalTime, 16).CopyTo(bits, bitsPos);
				bitsPos += 16;

				Util.ConvertIntToBitArray(0x02, 8).CopyTo(bits, bitsPos);
				bitsPos += 8;

				Util.ConvertIntToBitArray(inventoryTime, 16).CopyTo(bits, bitsPos);
				bitsPos += 16;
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
                {0x01, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(3802)},
                {0x02, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(3334)},
                {0x03, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(4756)}
            };
            // A null reply, or one not exactly one byte long, leaves RtCode and RtMsg unchanged. A
            // code outside 0x00 to 0x03 still sets RtCode but leaves RtMsg unchanged.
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
