/*
 * Sends message id 14 with an empty body and decodes the settings held in WiganSwitch,
 * WiganFormat, WiganContent, PulseWidth and SymbolPeriod. ackUnpack reads three fixed bytes first.
 * It then reads optional tagged fields until cData is used up, each one a one-byte tag followed by
 * its value.
 */
using System;
using System.Runtime.CompilerServices;
using DrataVel.Reader.Api.Utils;
using DrataVel.Reader.Api.Protocol;
using System.Collections;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppGetWiegand : Message
    {
        private byte wiganSwitch;
        public byte WiganSwitch
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return wiganSwitch; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { wiganSwitch = value; }
        }
        private byte wiganFormat;
        public byte WiganFormat
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return wiganFormat; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { wiganFormat = value; }
        }
        private byte wiganContent;
        public byte WiganContent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return wiganContent; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { wiganContent = value; }
        }
        private ushort pulseWidth;
        public ushort PulseWidth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return pulseWidth; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { pulseWidth = value; }
        }
        private ushort symbolPeriod;
        public ushort SymbolPeriod
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return symbolPeriod; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { symbolPeriod = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
 public MsgAppGetWiegand()
        {
            try{
            msgType = new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
            // An app command with message id 14, sent with an empty body.
            msgType.msgId = 14;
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
            // The reply needs at least 3 bytes so the fixed header can be read. A shorter reply
            // leaves every field and RtCode unchanged.
            if(cData != null  && cData.Length >= 3)
            {
                int Num_Bits_Handled = 0;
                BitArray bit_cData = Util.ConvertByteArrayToBitArray(cData);
                wiganSwitch = (byte)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 8));
                wiganFormat = (byte)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 8));
                wiganContent = (byte)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 8));
                // Tags may come in any order or be absent, and a field whose tag is missing keeps
                // its previous value. For example, after the header, bytes 01 xx xx 02 yy yy set
                // pulseWidth from xx xx and symbolPeriod from yy yy, and the loop ends at the last
                // byte.
                while(Num_Bits_Handled / 8 < cData.Length)
                {
                    // A tag other than 1 or 2 consumes only its own byte, and the next byte is
                    // read as a tag.
                    switch((byte)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 8)))
                    {
                        case 1:
                            pulseWidth = (System.UInt16)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 16));
                            break;
                        case 2:
                            symbolPeriod = (System.UInt16)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 16));
                            break;
                    }
                }
                RtCode = 0;
            }
        }
    }
}
