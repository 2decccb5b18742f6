/*
 * Models a parameter holding a 16-bit keep time and up to four output bytes, and converts it to
 * and from a packed bit layout. Parsing and toBytes share one layout: the 16-bit keep time, then
 * zero or more pairs of an 8-bit tag from 1 to 4 and the 8-bit value for the output with that
 * number. The value 0xFF marks an output as absent, so toBytes leaves its pair out and parsing
 * leaves it at 0xFF when no pair names it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class ParamEasAction : Parameter
    {
        private ushort keepTime;
        /// <summary>
        /// Each output starts at 0xFF, the absent marker, so a parameter built with the default
        /// constructor serializes only its keep time.
        /// </summary>
        private byte gpo1 = 0xff, gpo2 = 0xff, gpo3 = 0xff, gpo4 = 0xff;

        public ushort KeepTime
        {
            get { return keepTime; }
            set { keepTime = value; }
        }

        public byte Gpo1
        {
            get { return gpo1; }
            set { gpo1 = value; }
        }

        public byte Gpo2
        {
            get { return gpo2; }
            set { gpo2 = value; }
        }

        public byte Gpo3
        {
            get { return gpo3; }
            set { gpo3 = value; }
        }

        public byte Gpo4
        {
            get { return gpo4; }
            set { gpo4 = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ParamEasAction()
        { 
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ParamEasAction(byte[] data)
        {
            // Null or empty input keeps the defaults: keep time zero and every output 0xFF.
            if (data == null || data.Length == 0)
                return;

            // Any exception from a short or malformed tail is swallowed, keeping the fields read
            // up to that point.
            try
            {
                int index = 0;
                // index counts bits, and CalculateVal advances it past each field it reads, so
                // index / 8 is the byte position reached.
                BitArray bitArray = data.ConvertByteArrayToBitArray();

                keepTime = (ushort)Util.CalculateVal(ref bitArray, ref index, 16);
                byte type;
                // Reads tag bytes until the bit position reaches the end of the data; a tag
                // outside 1 to 4 has no value read after it, so the next byte is taken as another
                // tag.
                while (index / 8 < data.Length)
                {
                    type = (byte)Util.CalculateVal(ref bitArray, ref index, 8);
                    switch (type)
                    {
                        case 1:						
                            gpo1 = (byte)Util.CalculateVal(ref bitArray, ref index, 8);
                            break;
                        case 2:                            
                            gpo2 = (byte)Util.CalculateVal(ref bitArray, ref index, 8);
                            break;
                        case 3:                            
                            gpo3 = (byte)Util.CalculateVal(ref bitArray, ref index, 8);
                            break;
                        case 4:                            
                            gpo4 = (byte)Util.CalculateVal(ref bitArray, ref index, 8);
                            break;
                    }
                }
            }
            catch { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] toBytes()
        {
            bool[] bits = new bool[Message.BUFFER_SIZE * 8];
            int index = 0;
            // Example: KeepTime 300 with only Gpo2 set to 1 writes 16 bits of keep time, tag 2 and
            // value 1, 32 bits in all, so four bytes are returned.
            Util.ConvertIntToBitArray(keepTime, 16).CopyTo(bits, index);
            index += 16;
            if (0xFF != gpo1)
            {
                Util.ConvertIntToBitArray(1, 8).CopyTo(bits, index);
                index += 8;
                Util.ConvertIntToBitArray(gpo1, 8).CopyTo(bits, index);
                index += 8;
            }
            if (0xFF != gpo2)
            {
                Util.ConvertIntToBitArray(2, 8).CopyTo(bits, index);
                index += 8;
                Util.ConvertIntToBitArray(gpo2, 8).CopyTo(bits, index);
                index += 8;
            }
            if (0xFF != gpo3)
            {
                Util.ConvertIntToBitArray(3, 8).CopyTo(bits, index);
                index += 8;
                Util.ConvertIntToBitArray(gpo3, 8).CopyTo(bits, index);
                index += 8;
            }
            if (0xFF != gpo4)
            {
                Util.ConvertIntToBitArray(4, 8).CopyTo(bits, index);
                index += 8;
                Util.ConvertIntToBitArray(gpo4, 8).CopyTo(bits, index);
                index += 8;
            }
            // Trims the working buffer to the bits actually written, so the returned array holds
            // only the encoded fields.
            bool[] bool_Temp = new bool[index];
            Array.Copy(bits, 0, bool_Temp, 0, index);
            return bool_Temp.ConvertBitArrayToByteArray();
        }
    }
}
