/*
 * Sends a bodiless app request and, once the reply bytes are in cData, ackUnpack stores the
 * reply's first byte in BaudrateIndex and sets RtCode to 0.
 */
using System.Runtime.CompilerServices;
using DrataVel.Reader.Api.Utils;
using DrataVel.Reader.Api.Protocol;
using System.Collections;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppGetSerialParam : Message
    {
        private byte baudrateIndex;
        /// <summary>
        /// Holds the raw byte from the reply; the shown code does not map it to any other value.
        /// </summary>
        public byte BaudrateIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return baudrateIndex; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { baudrateIndex = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
 public MsgAppGetSerialParam()
        {
            try{
            msgType = new MsgType();
            // An app command with message id 3; w = 0 marks an empty request body.
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
            msgType.msgId = 3;
            w = 0;
            }catch{}
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
 public override void ackUnpack()
        {
            // A null or empty reply leaves BaudrateIndex and RtCode unchanged. Only the first 8
            // bits are read, so any further bytes are ignored.
            if(cData != null && cData.Length != 0)
            {
                int Num_Bits_Handled = 0;
                BitArray bit_cData = Util.ConvertByteArrayToBitArray(cData);
                baudrateIndex = (byte)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 8));
                RtCode = 0;
            }
        }
    }
}
