/*
 * Sends a body-less test-category request with message id 9 and reads a signed 16-bit value,
 * StandardValue, from the reply. The constructor sets the type bits, pack leaves cData and w
 * untouched, and ackUnpack parses the reply.
 */
using DrataVel.Reader.Api.Utils;
using System.Collections;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgTestGetRssiCalibration : Message
    {
        private short standardValue;

        public short StandardValue
        {
            get
            {
                return this.standardValue;
            }
            set
            {
                this.standardValue = value;
            }
        }


        public MsgTestGetRssiCalibration()
        {
            try
            {
                this.msgType = new MsgType();
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_TEST;
                this.msgType.msgId = 9;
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
            // RtCode becomes 0 only when a non-empty reply was parsed.
            if (this.cData != null && this.cData.Length != 0)
            {
                int startIndex = 0;
                BitArray bitArray = Util.ConvertByteArrayToBitArray(this.cData);
                // If the read yields 65535, the default unchecked cast gives -1.
                this.standardValue = (short)Util.CalculateVal(ref bitArray, ref startIndex, 16);
                this.RtCode = 0;
            }
        }
    }
}
