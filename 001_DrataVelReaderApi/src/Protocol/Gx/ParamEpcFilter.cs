/*
 * Holds a filter made of an area byte, a 16-bit bit start, an 8-bit bit length and mask bytes, and
 * converts it to and from a packed layout in that order. The mask can be set as a hex string
 * through HexData, which also fills BData, or directly through BData; toBytes reads only BData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 过滤參数
    /// </summary>
    [Serializable]
    public class ParamEpcFilter : Parameter
    {
        private byte area;
        private ushort bitStart;
        private byte bitLength; 

        private string hexData;
        private byte[] bData;

        public byte Area
        {
            get { return area; }

            set { area = value; }
        }

        public ushort BitStart
        {
            get { return bitStart; }
            set { bitStart = value; }
        }

        public byte BitLength
        {
            get { return bitLength; }
            set { bitLength = value; }
        }


        /// <summary>
        /// A null or empty string updates the hex text but leaves BData as it was; setting BData
        /// does not update HexData.
        /// </summary>
        public string HexData
        {
            get { return hexData; }
            set
            {
                hexData = value;
                if (!string.IsNullOrEmpty(hexData))
                {
                    bData = Util.ConvertHexStringToByteArray(hexData);
                }
            }
        }

        public byte[] BData
        {
            get { return bData; }
            set { bData = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ParamEpcFilter()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ParamEpcFilter(byte[] data)
        {
            if (data == null)
                return;
            // Exceptions, such as from input shorter than the header, are swallowed and leave the
            // fields read before the failure.
            try
            {
                int index = 0;
                BitArray dataArray = data.ConvertByteArrayToBitArray();
                area = (byte)Util.CalculateVal(ref dataArray, ref index, 8);
                bitStart = (ushort)Util.CalculateVal(ref dataArray, ref index, 16);
                bitLength = (byte)Util.CalculateVal(ref dataArray, ref index, 8);

                // The header takes four bytes (32 bits), so all bytes after it form the mask; for
                // a six-byte input the mask is the last two bytes.
                int len = data.Length - 4;
                bData = new byte[len];
                Array.Copy(data, index / 8, bData, 0, len);
                hexData = Util.BytesToHexString(bData);
            }
            catch { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] toBytes()
        {
            int index = 0;
            bool[] bits = new bool[Message.BUFFER_SIZE * 8 + 1];

            Util.ConvertByteToBitArray(area).CopyTo(bits, index);
            index += 8;
            Util.ConvertIntToBitArray(bitStart, 16).CopyTo(bits, index);
            index += 16;
            Util.ConvertByteToBitArray(bitLength).CopyTo(bits, index);
            index += 8;

            // The mask is written whole regardless of BitLength; with no mask only the four header
            // bytes are returned.
            if (bData != null)
            {
                Util.ConvertByteArrayToBitArray(bData).CopyTo(bits, index);
                index += 8 * bData.Length;
            }

            bool[] bool_Temp = new bool[index];
            Array.Copy(bits, 0, bool_Temp, 0, index);
            return bool_Temp.ConvertBitArrayToByteArray();
        }
    }
}
