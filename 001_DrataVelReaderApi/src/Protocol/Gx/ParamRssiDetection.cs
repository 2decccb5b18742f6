/*
 * Holds a frequency and RSSI pair and converts it to and from a three-byte form: 16 bits of
 * frequency followed by 8 bits of rssi.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class ParamRssiDetection : Parameter
    {
        private ushort frequency;

        public ushort Frequency
        {
            get { return this.frequency; }
            set { this.frequency = value; }
        }

        private byte rssi;

        public byte Rssi
        {
            get { return this.rssi; }
            set { this.rssi = value; }
        }

        public ParamRssiDetection()
        {
        }

        public ParamRssiDetection(byte[] data)
        {
            // Null input or input of two bytes or fewer returns early and leaves both values at
            // zero; bytes past the third are ignored.
            if (data == null || data.Length <= 2)
            {
                return;
            }
            int offset = 0;
            // Each CalculateVal call advances offset, so the frequency must be read before the
            // rssi.
            BitArray bits = Util.ConvertByteArrayToBitArray(data);
            this.frequency = (ushort)Util
              .CalculateVal(ref bits, ref offset, 16);
            this.rssi = (byte)Util
              .CalculateVal(ref bits, ref offset, 8);
        }

        public override byte[] toBytes()
        {
            int offset = 0;
            // Only 24 bits of this buffer are used, and the result is trimmed to those bits before
            // packing.
            bool[] bitData = new bool[1024 * 8 + 1];

            Util.ConvertIntToBitArray(this.frequency, 16)
              .CopyTo(bitData, offset);
            offset += 16;

            Util.ConvertIntToBitArray(this.rssi, 8)
              .CopyTo(bitData, offset);
            offset += 8;

            bool[] bits = new bool[offset];
            Array.Copy(bitData, 0, bits, 0, offset);
            return Util.ConvertBitArrayToByteArray(bits);
        }
    }
}
