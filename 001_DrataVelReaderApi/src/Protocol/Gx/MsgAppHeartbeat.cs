/*
 * Sends a 32-bit heartbeat value and reads one back from a 4-byte reply. The value has no public
 * accessor, so pack sends whatever ackUnpack last stored, or zero on a new instance.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;

    using DrataVel.Reader.Api.Utils;

    public class MsgAppHeartbeat : Message
    {
        private uint _heartbeat;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsgAppHeartbeat()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 18;
                w = 0;
            }
            catch {}
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void pack()
        {
            // The buffer holds exactly 32 bits, so the copy into temp keeps all of it and cData is
            // always 4 bytes.
            bool[] bitData = new bool[32];
            int i = 0;
            Util.ConvertIntToBitArray(_heartbeat, 32).CopyTo(bitData, i);
            i += 32;

            bool[] temp = new bool[i];
            Array.Copy(bitData, 0, temp, 0, i);

            cData = Util.ConvertBitArrayToByteArray(temp);

            w = cData.Length;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ackUnpack()
        {
            // A reply of any length other than 4 is ignored, and RtCode is not set by this method.
            if (cData != null && cData.Length == 4)
            {
                int n = 0;

                BitArray bitData = Util.ConvertByteArrayToBitArray(cData);
                _heartbeat = (uint)Util.CalculateVal(ref bitData, ref n, 32);
            }
        }
    }
}
