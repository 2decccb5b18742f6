/*
 * Sends message id 40 with an empty body and decodes a fixed-layout reply through one shared bit
 * cursor. ackUnpack reads, in order, an on/off byte, four bytes formatted as a dotted IPv4
 * address, a 16-bit port and a 16-bit cycle. That is 9 bytes in total.
 */
using System;
using System.Runtime.CompilerServices;
using DrataVel.Reader.Api.Utils;
using DrataVel.Reader.Api.Protocol;
using System.Collections;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppGetUdpReport : Message
    {
        private byte onOff;
        public byte OnOff
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return onOff; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { onOff = value; }
        }
        private string reportIp;
        public string ReportIp
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return reportIp; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { reportIp = value; }
        }
        private ushort reportPort;
        public ushort ReportPort
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return reportPort; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { reportPort = value; }
        }
        /// <summary>
        /// Cycle is stored exactly as received; the shown code gives it no unit.
        /// </summary>
        private ushort cycle;
        public ushort Cycle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return cycle; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { cycle = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
 public MsgAppGetUdpReport()
        {
            try{
            msgType = new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
            // An app command with message id 40, sent with an empty body.
            msgType.msgId = 40;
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
            // A null or empty reply leaves every field and RtCode unchanged. A reply shorter than
            // 9 bytes is not checked for here.
            if(cData != null && cData.Length != 0)
            {
                int Num_Bits_Handled = 0;
                BitArray bit_cData = Util.ConvertByteArrayToBitArray(cData);
                onOff = (byte)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 8));
                reportIp = ((byte)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 8))).ToString() + "." + ((byte)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 8))).ToString() + "." + ((byte)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 8))).ToString() + "." + ((byte)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 8))).ToString();
                reportPort = (System.UInt16)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 16));
                // Cycle is the last field read; any bytes after the ninth are ignored.
                cycle = (System.UInt16)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 16));
                RtCode = 0;
            }
        }
    }
}
