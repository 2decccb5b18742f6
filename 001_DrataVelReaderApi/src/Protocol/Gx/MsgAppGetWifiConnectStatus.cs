/*
 * Sends message id 52 with an empty body and reads one value from the reply: Essid, a 16-bit
 * length followed by that many bytes decoded as UTF-8.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using DrataVel.Reader.Api.Utils;
using DrataVel.Reader.Api.Protocol;
using System.Collections;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppGetWifiConnectStatus : Message
    {
        private string essid;
        public string Essid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return essid; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { essid = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
 public MsgAppGetWifiConnectStatus()
        {
            try{
            msgType = new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
            // An app command with message id 52, sent with an empty body.
            msgType.msgId = 52;
            w = 0;
            }catch{}
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
 public override void pack()
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
 public override void ackUnpack()
        {
            if(cData != null && cData.Length != 0)
            {
                int Num_Bits_Handled = 0;
                BitArray bit_cData = Util.ConvertByteArrayToBitArray(cData);
                // If the length is zero or would run past cData, essid keeps its earlier value,
                // which is null if it was never set.
                if (Num_Bits_Handled / 8 < cData.Length)
                {
                    ushort itmp;
                    itmp = (System.UInt16)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 16));
                    if (itmp > 0 && Num_Bits_Handled / 8 + itmp <= cData.Length)
                    {
                        byte[] tmp = new byte[itmp];
                        Array.Copy(cData, Num_Bits_Handled / 8, tmp, 0, itmp);
                        // Decoded as UTF-8, unlike the ASCII used for the strings in
                        // MsgAppGetSfFork, so multi-byte characters in the name come through
                        // intact.
                        essid = (System.Text.Encoding.UTF8.GetString(tmp));
                        Num_Bits_Handled += 8 * itmp;
                    }
                }
            }
        }
    }
}
