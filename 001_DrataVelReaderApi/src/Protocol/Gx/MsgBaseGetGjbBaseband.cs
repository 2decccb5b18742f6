/*
 * Reads the baseband settings reply for message 229 and overrides only ackUnpack. The first reply
 * byte is split into rate bits and the second into two nibbles, and the third is taken whole as
 * the inventory flag. Until a non-empty reply is unpacked, the fields keep their initial values:
 * CIN 0x04, CCN 0x03 and InventoryFlag 0xFF, with the rate fields at 0.
 */
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 获取基带参数
    /// </summary>
    public class MsgBaseGetGjbBaseband : Message
    {
        /// <summary>
        /// Rate 7
        /// </summary>
        private byte  RateBit7_ ;
        /// <summary>
        /// Rate 6
        /// </summary>
        private byte RateBit6_;
        /// <summary>
        /// K
        /// </summary>
        private byte RateK_;
        /// <summary>
        /// reverse coding 
        /// </summary>
        private byte RateReverseCoding_;
        /// <summary>
        /// FM0
        ///00—FM0
        ///01—0011
        ///10—0101
        ///11—0111
        /// </summary>
        private byte CIN_ = 0x04;
        /// <summary>
        /// 前导长度
        ///00—4符号
        ///01—16符号
        ///10—32符号
        /// </summary>
        private byte CCN_ = 0x03;

        /// <summary>
        /// 盘点方式
        /// 00—A/B翻转循环 
        /// 01—保持A盘点
        /// 10—保持B盘点
        /// 11—A/B翻转循环 
        /// </summary>
    private byte InventoryFlag_ = 0xFF;

    public byte RateBit7 { get { return this.RateBit7_; } set { this.RateBit7_ = value; } }
    public byte RateBit6 { get { return this.RateBit6_; } set { this.RateBit6_ = value; } }
    public byte RateK { get { return this.RateK_; } set { this.RateK_ = value; } }
    public byte RateReverseCoding { get { return this.RateReverseCoding_; } set { this.RateReverseCoding_ = value; } }
    public byte CIN { get { return this.CIN_; } set { this.CIN_ = value; } }
    public byte CCN { get { return this.CCN_; } set { this.CCN_ = value; } }
    public byte InventoryFlag { get { return this.InventoryFlag_; } set { this.InventoryFlag_ = value; } }
 
        public MsgBaseGetGjbBaseband()
	    {
	        try
            {
		        this.msgType = new MsgType();
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                this.msgType.msgId = 229;
                w = 0;
	        }
	        catch
	        {
	        }
        }
         
        /// <summary>
        /// The first byte is split as bit 7, bit 6, bits 5 to 2 as K, and bits 1 to 0 as reverse
        /// coding. Example: 0xC5 gives RateBit7 1 and RateBit6 1. RateK is (0xC5 &gt;&gt; 2) &amp;
        /// 0x0F = 0x31 &amp; 0x0F = 1, and RateReverseCoding is 0xC5 &amp; 0x03 = 1.
        /// </summary>
        public override void ackUnpack()
        {
            if (null != cData && 0 != cData.Length)
            {
                int templen = 0;
                System.Collections.BitArray m_bit = Util.ConvertByteArrayToBitArray(cData);

                byte a1 = (byte)Util.CalculateVal(ref m_bit, ref templen, 8);
                byte b1 = (byte)Util.CalculateVal(ref m_bit, ref templen, 8);
                this.RateBit7_ = (byte)((a1 >> 7) & 0x01);
                this.RateBit6_ = (byte)((a1 >> 6) & 0x01);
                this.RateK_ = (byte)((a1 >> 2) & 0x0F);
                this.RateReverseCoding_ = (byte)((a1) & 0x03);

                // CIN and CCN keep the full 4-bit nibble, so a second byte of 0x13 gives CIN 1 and
                // CCN 3.
                this.CIN_ = (byte)((b1 >> 4) & 0x0F);
                this.CCN_ = (byte)((b1) & 0x0F);

                this.InventoryFlag_ = (byte)Util.CalculateVal(ref m_bit, ref templen, 8);

                // This reply carries no result code, so any non-empty reply is recorded as
                // success.
                RtCode = 0;
            }
        }
    }
}
