/*
 * Builds a test-category request with message id 20 that has no body, and reads one unsigned
 * 16-bit value, exposed as Password, from the reply. The constructor fixes the type bits, pack
 * adds nothing, and ackUnpack fills the value once a reply sits in cData.
 */
using DrataVel.Reader.Api.Utils;
using System.Collections;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgTestGetEpcEncryParam : Message
    {
        private ushort password;

        public ushort Password
        {
            get
            {
                return this.password;
            }
            set
            {
                this.password = value;
            }
        }


        public MsgTestGetEpcEncryParam()
        {
            try
            {
                this.msgType = new MsgType();
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_TEST;
                this.msgType.msgId = 20;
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
            // An empty or null reply leaves password and RtCode as they were.
            if (this.cData != null && this.cData.Length != 0)
            {
                int startIndex = 0;
                BitArray bitArray = Util.ConvertByteArrayToBitArray(this.cData);
                // Takes only the first 16 bits; startIndex goes by ref so the reader can advance
                // it.
                this.password = (ushort)Util.CalculateVal(ref bitArray, ref startIndex, 16);
                this.RtCode = 0;
            }
        }
    }
}
