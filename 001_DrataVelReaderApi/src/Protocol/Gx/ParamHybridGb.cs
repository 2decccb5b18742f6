/*
 * Serializes up to four optional settings for the GB variant into one payload: filter (0x01, with
 * a 16-bit length), TID read (0x02), user-data read (0x03, using the GB user-data type) and
 * password (0x05, from hex text). toBytes writes each present setting as an 8-bit id plus its
 * bytes into a bit buffer in that fixed order, then trims to the bits used and packs them into
 * bytes. No 0x04 block is produced here.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class ParamHybridGb : Parameter
    {
        private ParamEpcFilter filter;

        public ParamEpcFilter Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        private ParamEpcReadTid readTid;

        public ParamEpcReadTid ReadTid
        {
            get { return readTid; }
            set { readTid = value; }
        }

        private ParamGbReadUserdata readUserdata;

        public ParamGbReadUserdata ReadUserdata
        {
            get { return readUserdata; }
            set { readUserdata = value; }
        }

        private string hexPassword;

        public string HexPassword
        {
            get { return hexPassword; }
            set { hexPassword = value; }
        }

        public ParamHybridGb()
        {
        }

        public override byte[] toBytes()
        {
            // offset counts bits written into this fixed Message.BUFFER_SIZE scratch buffer, and a
            // payload larger than the buffer fails in the copy.
            bool[] bitData = new bool[Message.BUFFER_SIZE * 8];
            int offset = 0;
            if (filter != null)
            {
                Util.ConvertIntToBitArray(0x01, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
                // The length written next is the filter's byte count. For example, 6 filter bytes
                // give 0x01, a length of 6, then the six bytes.
                byte[] data = filter.toBytes();
                Util.ConvertIntToBitArray((uint)data.Length, 16)
                  .CopyTo(bitData, offset);
                offset += 16;
                Util.ConvertByteArrayToBitArray(data)
                  .CopyTo(bitData, offset);
                offset += (8 * data.Length);
            }

            if (readTid != null)
            {

                Util.ConvertIntToBitArray(0x02, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
                byte[] data = readTid
                  .toBytes();
                Util.ConvertByteArrayToBitArray(data)
                  .CopyTo(bitData, offset);
                offset += (8 * data.Length);
            }

            if (readUserdata != null)
            {
                Util.ConvertIntToBitArray(0x03, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
                byte[] data = readUserdata
                  .toBytes();
                Util.ConvertByteArrayToBitArray(data)
                  .CopyTo(bitData, offset);
                offset += (8 * data.Length);
            }
            // The password is sent only when the hex text is non-empty. Its bytes follow the id
            // with no length, and malformed hex throws here rather than in the setter.
            if (!string.IsNullOrEmpty(hexPassword))
            {
                Util.ConvertIntToBitArray(0x05, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
                byte[] data = Util.ConvertHexStringToByteArray(hexPassword);
                Util.ConvertByteArrayToBitArray(data)
                  .CopyTo(bitData, offset);
                offset += (8 * data.Length);
            }
            // All fields are byte-sized, so the kept bit count is a multiple of 8; an object with
            // nothing set yields a payload built from zero bits.
            bool[] bits = new bool[offset];
            Array.Copy(bitData, 0, bits, 0, offset);
            return Util.ConvertBitArrayToByteArray(bits);
        }

    }
}
