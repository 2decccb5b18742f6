using System;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Base of every command and report. A frame is 0x5A, a 32-bit protocol control word (type
    /// 0x00, version 0x01, bit 13 RS-485 address present, bit 12 report, bits 11-8 category
    /// mt_8_11, bits 7-0 msgId), the address byte if bit 13 is set, a 16-bit length, the data and
    /// a CRC-16/XMODEM over everything from the control word to the end of the data.
    /// </summary>
    [Serializable]
    public class Message
    {
        /// <summary>Largest payload in bytes; pack sizes its bit buffers from it.</summary>
        public const int BUFFER_SIZE = 1024;

        public MsgType msgType;

        /// <summary>Payload length, set by pack.</summary>
        public int w;

        /// <summary>Payload: what pack builds, or what the reader answered.</summary>
        public byte[] cData;

        /// <summary>Result code; it starts non-zero, so a command left unanswered never reads as a success.</summary>
        public byte RtCode = 0xFF;

        public string RtMsg;

        /// <summary>Set on a message the reader sent of its own accord (a report, not a reply).</summary>
        internal bool isReport;

        public virtual void pack()
        {
        }

        public virtual void ackUnpack()
        {
        }

        /// <summary>Packs the message and wraps cData in its frame.</summary>
        public byte[] toFrame()
        {
            pack();
            byte[] data = cData ?? new byte[0];
            byte[] frame = new byte[9 + data.Length];
            frame[0] = 0x5A;
            frame[1] = 0x00;
            frame[2] = 0x01;
            frame[3] = (byte)Convert.ToInt32(msgType.mt_8_11, 2);
            frame[4] = msgType.msgId;
            frame[5] = (byte)(data.Length >> 8);
            frame[6] = (byte)data.Length;
            Array.Copy(data, 0, frame, 7, data.Length);
            ushort crc = Util.Crc16(frame, 1, 6 + data.Length);
            frame[7 + data.Length] = (byte)(crc >> 8);
            frame[8 + data.Length] = (byte)crc;
            return frame;
        }

        /// <summary>
        /// Reads the first frame in buf[0..count). Returns how many bytes it used: the bytes before
        /// the frame and the frame itself. Bytes that are not a valid frame are passed over up to
        /// the next 0x5A. type is null when no whole frame is there yet; then the bytes from the
        /// last possible frame start on are not used.
        /// </summary>
        public static int unpackFrame(byte[] buf, int count, out MsgType type, out bool report, out byte[] data)
        {
            type = null;
            report = false;
            data = null;
            int start = 0;
            for (; start < count; start++)
            {
                if (buf[start] != 0x5A)
                    continue;
                if (count - start < 8)
                    return start;
                if (buf[start + 1] != 0x00 || buf[start + 2] != 0x01)
                    continue;
                int head = (buf[start + 3] & 0x20) != 0 ? 8 : 7;
                if (count - start < head + 2)
                    return start;
                int len = (buf[start + head - 2] << 8) | buf[start + head - 1];
                int end = start + head + len;
                if (count < end + 2)
                    return start;
                if (Util.Crc16(buf, start + 1, end - start - 1) != ((buf[end] << 8) | buf[end + 1]))
                    continue;
                type = new MsgType();
                type.mt_8_11 = Convert.ToString(buf[start + 3] & 0x0F, 2).PadLeft(4, '0');
                type.msgId = buf[start + 4];
                report = (buf[start + 3] & 0x10) != 0;
                data = new byte[len];
                Array.Copy(buf, start + head, data, 0, len);
                return end + 2;
            }
            return count;
        }
    }
}
