/*
 * Reads the inventory interval reply for message 0xEB. The reply starts with a one-byte on/off
 * flag, followed by a 16-bit interval time and a 16-bit inventory time, five bytes in all.
 */
using System;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgBaseGetInventoryInterval : Message
    {
        private byte OnOff_;

        private UInt16 IntervalTime_;
        private UInt16 InventoryTime_;

        public byte OnOff { get { return this.OnOff_; } set { this.OnOff_ = value; } }

        public UInt16 IntervalTime { get { return this.IntervalTime_; } set { this.IntervalTime_ = value; } }

        public UInt16 InventoryTime { get { return this.InventoryTime_; } set { this.InventoryTime_ = value; } } 


        public MsgBaseGetInventoryInterval()
	    {
	        try
            {
		        this.msgType = new MsgType();
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                this.msgType.msgId = 0xEB;
	        }
	        catch
	        {
	        }
        }
 
        /// <summary>
        /// A null or empty reply leaves all three values and RtCode untouched. Otherwise RtCode is
        /// set to 0, because the reply has no result byte of its own.
        /// </summary>
        public override void ackUnpack()
        {
            if (null != cData && 0 != cData.Length)
            {
                int templen = 0;
                System.Collections.BitArray m_bit = Util.ConvertByteArrayToBitArray(cData);
                this.OnOff_ = (byte)Util.CalculateVal(ref m_bit, ref templen, 8);
                this.IntervalTime_ = (UInt16)Util.CalculateVal(ref m_bit, ref templen, 16);
                this.InventoryTime_ = (UInt16)Util.CalculateVal(ref m_bit, ref templen, 16);
       
                RtCode = 0;
            }
        }
    }
}
