/*
 * Holds a 16-bit start and an 8-bit length and converts them to and from a three-byte layout,
 * start first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class ParamEpcBlock : Parameter
    {
        private ushort start;
        private byte len;


        public ushort Start
        {
            get { return start; }

            set { start = value; }
        }

        public byte Len
        {
            get { return len; }

            set { len = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ParamEpcBlock()
        {
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public ParamEpcBlock(byte[] data)
        {
            // Input that is null or exactly two bytes long is not parsed, leaving start and length
            // at zero.
            if (data == null || data.Length == 2)
                return;
            int index = 0;
            BitArray bitArray = data.ConvertByteArrayToBitArray();
            // CalculateVal advances index by each field width, so the length is read from the
            // third byte.
            start = (ushort)Util.CalculateVal(ref bitArray, ref index, 16);
            len = (byte)Util.CalculateVal(ref bitArray, ref index, 8);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] toBytes()
        {
            int index = 0;
            bool[] bits = new bool[Message.BUFFER_SIZE * 8 + 1];
           
            Util.ConvertIntToBitArray(start,16).CopyTo(bits, index);
            index += 16;
            Util.ConvertIntToBitArray(len,8).CopyTo(bits, index);
            // 24 bits are written in total, so toBytes returns three bytes.
            index += 8;

            bool[] bool_Temp = new bool[index];
            Array.Copy(bits, 0, bool_Temp, 0, index);
            return bool_Temp.ConvertBitArrayToByteArray();
        } 
    }
}
