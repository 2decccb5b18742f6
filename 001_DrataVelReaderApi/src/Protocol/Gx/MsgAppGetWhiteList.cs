/*
 * Fetches one numbered packet from the reader. The caller sets PacketNumber, pack encodes it as
 * the 4-byte request body, and ackUnpack reads back a packet number and its content from the
 * reply. The reply holds a 32-bit packet number, then a 16-bit length, then that many raw bytes
 * kept as PacketContent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DrataVel.Reader.Api.Utils;
using DrataVel.Reader.Api.Protocol;
using System.Collections;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppGetWhiteList : Message
    {
        private uint packetNumber;

 public uint PacketNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return packetNumber; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { packetNumber = value; }
        }
        private byte[] packetContent;

 public byte[] PacketContent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return packetContent; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { packetContent = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
 public MsgAppGetWhiteList()
        {
            try{
            msgType = new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
            // An app command, message id 32; unlike the other requests here, pack fills in a body.
            msgType.msgId = 32;
            w = 0;
            }catch{}
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
 public override void pack()
        {
            // The bit buffer is sized from BUFFER_SIZE, but only the first 32 bits are copied out.
            // The body is therefore always 4 bytes, and w becomes 4.
            bool[] bitBuffer = new bool[BUFFER_SIZE * 8];
            int Num_Bits_Handled = 0;
            Util.ConvertIntToBitArray(packetNumber, 32).CopyTo(bitBuffer, Num_Bits_Handled);
            Num_Bits_Handled += 32;
            bool[] packBits = new bool[Num_Bits_Handled];
            Array.Copy(bitBuffer, 0, packBits, 0, Num_Bits_Handled);
            cData = Util.ConvertBitArrayToByteArray(packBits);
            w = cData.Length;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
 public override void ackUnpack()
        {
            if(cData != null && cData.Length != 0)
            {
                int Num_Bits_Handled = 0;
                BitArray bit_cData = Util.ConvertByteArrayToBitArray(cData);
                // The reply's packet number overwrites the one the caller set before pack.
                packetNumber = (uint)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 32));
                System.UInt16 tmpLen;
                tmpLen = (System.UInt16)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 16));
                // A zero length, or one that would run past cData, leaves PacketContent as it was.
                // For example, with 10 bytes of cData the content starts at byte 6, so any length
                // up to 4 fits.
                if(tmpLen > 0 && Num_Bits_Handled / 8 + tmpLen <= cData.Length)
                {
                    packetContent = new byte[tmpLen];
                    Array.Copy(cData, Num_Bits_Handled / 8, packetContent, 0, tmpLen);
                }
                Num_Bits_Handled += 8 * tmpLen;
                RtCode = 0;
            }
        }
    }
}
