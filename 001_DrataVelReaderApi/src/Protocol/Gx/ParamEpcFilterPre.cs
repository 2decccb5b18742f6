/*
 * Holds a filter with a target and an action packed into one byte, followed by an area byte, a
 * 16-bit bit start, an 8-bit bit length and mask bytes, and converts it to and from that packed
 * layout. HexData converts a non-empty hex string into BData, and toBytes writes only BData as the
 * mask.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class ParamEpcFilterPre : Parameter
    {
        private byte target;
        private byte action;
        private byte area;
        private ushort bitStart;
        private byte bitLength;
        private string hexData;
        private byte[] bData;

        public byte Target
        {
            get { return target; }
            set { target = value; }
        }

        public byte Action
        {
            get { return action; }
            set { action = value; }
        }
        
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


        public string HexData
        {
            get { return hexData; }
            set
            {
                // A null or empty string leaves BData unchanged, and BData set directly does not
                // refresh HexData.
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
        public ParamEpcFilterPre()
        {
        }

        /// <summary>
        /// Parses the layout toBytes writes: the target/action byte, then area, start, length and
        /// mask.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ParamEpcFilterPre(byte[] data)
        {
            if (data == null)
                return;
            // Exceptions during parsing, such as from input shorter than the header, are
            // swallowed, keeping any fields set before the failure.
            try
            {
                int index = 0;
                BitArray dataArray = data.ConvertByteArrayToBitArray();
                // The first byte carries the action in its low three bits and the target in the
                // upper five; for 34 the action is 34 & 7 = 2 and the target is 34 >> 3 = 4.
                byte targetAction = (byte)Util.CalculateVal(ref dataArray, ref index, 8);
                action = (byte)(targetAction & 0x7);
                target = (byte)(targetAction >> 3);
                area = (byte)Util.CalculateVal(ref dataArray, ref index, 8);
                bitStart = (ushort)Util.CalculateVal(ref dataArray, ref index, 16);
                bitLength = (byte)Util.CalculateVal(ref dataArray, ref index, 8);

                // The header is five bytes (40 bits), so everything after it is taken as the mask.
                int len = data.Length - 5;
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

            // Packs action into bits 0 to 2 and target above them; the cast keeps only eight bits,
            // so target round-trips only for 0 to 31 and action only for 0 to 7. Example: target
            // 4, action 2 gives 2 | 32 = 34.
            Util.ConvertByteToBitArray((byte)((action & 0x7) | (target << 3))).CopyTo(bits, index);
            index += 8;
            Util.ConvertByteToBitArray(area).CopyTo(bits, index);
            index += 8;
            Util.ConvertIntToBitArray(bitStart, 16).CopyTo(bits, index);
            index += 16;
            Util.ConvertByteToBitArray(bitLength).CopyTo(bits, index);
            index += 8;

            // Null BData produces just the five header bytes.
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
