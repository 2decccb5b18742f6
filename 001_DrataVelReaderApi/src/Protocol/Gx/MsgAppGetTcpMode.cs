/*
 * Sends message id 8 with an empty body and decodes a fixed-layout reply. The constructor first
 * gives all four port fields a default of 8160, then sets up the request; pack leaves the body
 * empty. ackUnpack reads four fields in order through one shared bit cursor: a mode byte, a 16-bit
 * server port, four bytes formatted as a dotted IPv4 client address, and a 16-bit client port.
 * That is 10 bytes in all.
 */
using System;
using System.Runtime.CompilerServices;
using DrataVel.Reader.Api.Utils;
using DrataVel.Reader.Api.Protocol;
using System.Collections;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppGetTcpMode : Message
    {
        private byte tcpMode;
         
public byte TcpMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return tcpMode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { tcpMode = value; }
        }
        private ushort serverPort;
         
public ushort ServerPort
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return serverPort; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { serverPort = value; }
        }
        private string clientIp;
         
public string ClientIp
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return clientIp; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { clientIp = value; }
        }
        private ushort clientPort;
         
public ushort ClientPort
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return clientPort; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { clientPort = value; }
        }
        /// <summary>
        /// ackUnpack never writes the V6 fields. The two V6 ports keep 8160 and ClientIpV6 stays
        /// null unless a caller sets them.
        /// </summary>
        private ushort serverPort_v6;
         
public ushort ServerPortV6
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return serverPort_v6; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { serverPort_v6 = value; }
        }
        private string clientIpV6;
         
public string ClientIpV6
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return clientIpV6; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { clientIpV6 = value; }
        }
        private ushort clientPortV6;
         
public ushort ClientPortV6
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return clientPortV6; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { clientPortV6 = value; }
        }
         
        [MethodImpl(MethodImplOptions.NoInlining)]
public MsgAppGetTcpMode()
        {
            // These defaults apply until a reply is unpacked, and a reply overwrites only
            // serverPort and clientPort.
            serverPort = 8160;
            clientPort = 8160;
            serverPort_v6 = 8160;
            clientPortV6 = 8160;
            try{
            msgType = new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
            // An app command with message id 8, sent with an empty body.
            msgType.msgId = 8;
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
            // Only a null or empty reply is rejected, and that case leaves the defaults and RtCode
            // in place. Otherwise the code reads all 10 bytes without checking the length further.
            if(cData != null && cData.Length != 0)
            {
                int Num_Bits_Handled = 0;
                BitArray bit_cData = Util.ConvertByteArrayToBitArray(cData);
                tcpMode = (byte)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 8));
                serverPort = (System.UInt16)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 16));
                clientIp = ((byte)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 8))).ToString() + "." + ((byte)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 8))).ToString() + "." + ((byte)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 8))).ToString() + "." + ((byte)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 8))).ToString();
                clientPort = (System.UInt16)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 16));
                
                RtCode = 0;
            }
        }
    }
}
