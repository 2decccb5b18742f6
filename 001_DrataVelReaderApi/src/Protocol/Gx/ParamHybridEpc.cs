/*
 * Serializes an optional set of tag-operation settings into one byte payload, where each included
 * setting is written as an 8-bit id followed by its bytes. Callers set any mix of properties and
 * then call toBytes, which walks the settings in a fixed id order (0x01 through 0x0A, then 0x12
 * through 0x16) and emits only those that are set. Object settings count as set when non-null and
 * the password when non-empty. Byte switches have their own sentinels: 0xFF for most, zero for
 * xor, desEcb, fastId and tagFocus, and exactly 0x01 for the three single-chip flags.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class ParamHybridEpc : Parameter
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

        private ParamEpcReadUserdata readUserdata;

        public ParamEpcReadUserdata ReadUserdata
        {
            get { return readUserdata; }
            set { readUserdata = value; }
        }

        private ParamEpcReadReserved readReserved;

        public ParamEpcReadReserved ReadReserved
        {
            get { return readReserved; }
            set { readReserved = value; }
        }

        private string hexPassword;

        public string HexPassword
        {
            get { return hexPassword; }
            set { hexPassword = value; }
        }

        private ParamEpcBlock epcBlock;

        public ParamEpcBlock EpcBlock
        {
            get { return epcBlock; }
            set { epcBlock = value; }
        }

        /// <summary>
        /// 0xFF means not sent, but toBytes emits id 0x06 only when this is exactly 0x01, so 0x00
        /// and every other value are also left out.
        /// </summary>
        private byte monzaQtPeek = 0xFF;

        public byte MonzaQtPeek
        {
            get { return monzaQtPeek; }
            set { monzaQtPeek = value; }
        }

        /// <summary>
        /// Follows the same rule as monzaQtPeek: it is sent under id 0x07 only when it equals 0x01.
        /// </summary>
        private byte magnusS3 = 0xFF;

        public byte MagnusS3
        {
            get { return magnusS3; }
            set { magnusS3 = value; }
        }

        /// <summary>
        /// Follows the same rule as monzaQtPeek: it is sent under id 0x08 only when it equals 0x01.
        /// </summary>
        private byte emSensor = 0xFF;

        public byte EmSensor
        {
            get { return emSensor; }
            set { emSensor = value; }
        }

        /// <summary>
        /// Sent under id 0x12 for any value except the 0xFF default, so 0x00 is a real setting
        /// here.
        /// </summary>
        private byte ctesiusMode = 0xFF;

        public byte CtesiusMode
        {
            get { return ctesiusMode; }
            set { ctesiusMode = value; }
        }

        /// <summary>
        /// Sent under id 0x13 only when non-zero; the default 0 leaves it out.
        /// </summary>
        private byte xor = 0;

        public byte Xor
        {
            get { return xor; }
            set { xor = value; }
        }

        /// <summary>
        /// Sent under id 0x14 only when non-zero; the default 0 leaves it out.
        /// </summary>
        private byte desEcb = 0;

        public byte DesEcb
        {
            get { return desEcb; }
            set { desEcb = value; }
        }

        /// <summary>
        /// fastId and tagFocus travel together under id 0x0A, and if either is non-zero both bytes
        /// are sent. For example, fastId 1 with tagFocus 0 gives 0x0A 0x01 0x00.
        /// </summary>
        private byte fastId = 0;

        public byte FastId
        {
            get { return fastId; }
            set { fastId = value; }
        }

        private byte tagFocus = 0;

        public byte TagFoucs
        {
            get { return tagFocus; }
            set { tagFocus = value; }
        }

        /// <summary>
        /// Any value other than 0xFF makes toBytes emit the id 0x15 block with area, start and
        /// data; 0xFF leaves the block out.
        /// </summary>
        private byte writeArea = 0xFF;

        public byte WriteArea
        {
            get { return writeArea; }
            set { writeArea = value; }
        }

        /// <summary>
        /// Written as-is whenever writeArea is set, so leaving it at 0xFFFF puts 0xFFFF on the wire
        /// as the start.
        /// </summary>
        private ushort writeStart = 0xFFFF;

        public ushort WriteStart
        {
            get { return writeStart; }
            set { writeStart = value; }
        }

        private string hexWriteData;

        public string HexWriteData
        {
            get { return hexWriteData; }
            set
            {
                // A bad hex string throws; setting null or empty leaves the previous bytes in
                // place.
                hexWriteData = value;
                if (!string.IsNullOrEmpty(hexWriteData))
                {
                    writeData = Util.ConvertHexStringToByteArray(hexWriteData);
                }

            }
        }

        /// <summary>
        /// Shared by HexWriteData and BwriteData, so whichever was set last is what gets sent.
        /// After a BwriteData assignment, the HexWriteData string no longer matches these bytes.
        /// </summary>
        private byte[] writeData;

        public byte[] BwriteData
        {
            get { return writeData; }
            set { writeData = value; }
        }

        /// <summary>
        /// Sent under id 0x16 for any value except 0xFF.
        /// </summary>
        private byte quanrayMode = 0xFF;

        public byte QuanrayMode
        {
            get { return quanrayMode; }
            set { quanrayMode = value; }
        }

        /// <summary>
        /// The order of the blocks below fixes the order of ids in the payload, so moving a block
        /// changes the bytes sent.
        /// </summary>
        public override byte[] toBytes()
        {
            // This scratch buffer holds Message.BUFFER_SIZE bytes as bits, and offset tracks the
            // bit write position. Only the first offset bits are kept at the end, and settings
            // that together exceed the buffer fail in the copy.
            bool[] bitData = new bool[Message.BUFFER_SIZE * 8];
            int offset = 0;
            // Only the filter and the write block carry a 16-bit length after their id. For
            // example, a 10-byte filter gives 0x01, a length of 10, then the 10 bytes.
            if (filter != null)
            {
                Util.ConvertIntToBitArray(0x01, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
                byte[] data = filter.toBytes();
                Util.ConvertIntToBitArray((uint)data.Length, 16)
                  .CopyTo(bitData, offset);
                offset += 16;
                Util.ConvertByteArrayToBitArray(data)
                  .CopyTo(bitData, offset);
                offset += (8 * data.Length);
            }

            // Tid, user data, reserved and the EPC block are written as their id followed by their
            // own toBytes output, with no length added here.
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

            if (readReserved != null)
            {
                Util.ConvertIntToBitArray(0x04, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
                byte[] data = readReserved
                  .toBytes();
                Util.ConvertByteArrayToBitArray(data)
                  .CopyTo(bitData, offset);
                offset += (8 * data.Length);
            }
            // The password hex text is converted on every call, so a malformed string throws here.
            // For example, eight hex digits give id 0x05 followed by four bytes.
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
            // Because the check requires 0x01, the value byte written after the id is always 0x01;
            // the same holds for the next two flags.
            if (monzaQtPeek == 0x01)
            {
                Util.ConvertIntToBitArray(0x06, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
                Util.ConvertIntToBitArray(monzaQtPeek, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
            }
            if (magnusS3 == 0x01)
            {
                Util.ConvertIntToBitArray(0x07, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
                Util.ConvertIntToBitArray(magnusS3, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
            }
            if (emSensor == 0x01)
            {
                Util.ConvertIntToBitArray(0x08, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
                Util.ConvertIntToBitArray(emSensor, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
            }
            if (epcBlock != null)
            {
                Util.ConvertIntToBitArray(0x09, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
                byte[] data = epcBlock.toBytes();
                Util.ConvertByteArrayToBitArray(data)
                  .CopyTo(bitData, offset);
                offset += (8 * data.Length);
            }
            if (fastId != 0 || tagFocus != 0)
            {
                Util.ConvertIntToBitArray(0x0A, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
                Util.ConvertIntToBitArray(fastId, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
                Util.ConvertIntToBitArray(tagFocus, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
            }
            if (ctesiusMode != 0xFF)
            {
                Util.ConvertIntToBitArray(0x12, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
                Util.ConvertIntToBitArray(ctesiusMode, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
            }
            if (xor != 0)
            {
                Util.ConvertIntToBitArray(0x13, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
                Util.ConvertIntToBitArray(xor, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
            }
            if (desEcb != 0)
            {
                Util.ConvertIntToBitArray(0x14, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
                Util.ConvertIntToBitArray(desEcb, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
            }

            // The block layout is id 0x15, a 16-bit length, the area byte, a 16-bit start, then
            // the data bytes if any.
            if (0xFF != writeArea)
            {
                Util.ConvertIntToBitArray(0x15, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
                // The length counts the area byte and the 16-bit start (3 bytes) plus the data,
                // e.g. 4 data bytes give 7; with no data it is 3.
                ushort lengths = 3;
                if (this.writeData != null && this.writeData.Length > 0)
                {
                    lengths = (ushort)(3 + this.writeData.Length);
                }
                Util.ConvertIntToBitArray(lengths, 16)
                  .CopyTo(bitData, offset);
                offset += 16;

                Util.ConvertIntToBitArray(writeArea, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
                Util.ConvertIntToBitArray(writeStart, 16)
                  .CopyTo(bitData, offset);
                offset += 16;
                if (this.writeData != null && this.writeData.Length > 0)
                {
                    Util.ConvertByteArrayToBitArray(this.writeData)
                      .CopyTo(bitData, offset);
                    offset += (8 * this.writeData.Length);
                }

            }
            if (0xFF != quanrayMode)
            {
                Util.ConvertIntToBitArray(0x16, 8)
                  .CopyTo(bitData, offset);
                offset += 8;

                Util.ConvertIntToBitArray(quanrayMode, 8)
                  .CopyTo(bitData, offset);
                offset += 8;
            }

            // Every field is a whole number of bytes, so offset is always a multiple of 8 and the
            // trimmed bits pack into whole bytes. With nothing set, the result is built from zero
            // bits.
            bool[] bits = new bool[offset];
            Array.Copy(bitData, 0, bits, 0, offset);
            return Util.ConvertBitArrayToByteArray(bits);
        }

    }
}
