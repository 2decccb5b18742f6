/*
 * Decodes a tag-report message from the reader into plain properties. ackUnpack reads cData, taken
 * from the Message base, as a 16-bit EPC length, that many EPC bytes and an antenna byte. After
 * that comes a run of one-byte tags, each followed by a value of fixed width, and each value is
 * stored in a field. ackUnpack does not reset fields, so a reused object keeps the values of tags
 * that a later payload leaves out. pack builds no payload.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Globalization;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 6d日志消息
    /// </summary>
    [Serializable]
    public class LogBase6dInfo : Message
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LogBase6dInfo()
        {
        }

        /// <summary>
        /// Text form of mybEpc, produced by Util.ConvertByteArrayToHexString in ackUnpack; stays
        /// null while the EPC length field is zero.
        /// </summary>
        private string myEpc;
        /// <summary>
        /// epc
        /// </summary>
        public string Epc
        {
            get
            {
                return myEpc;
            }
            set
            {
                myEpc = value;
            }
        }

        /// <summary>
        /// Raw EPC bytes copied straight out of cData, so the array length equals the 16-bit length
        /// field that came before them.
        /// </summary>
        private byte[] mybEpc;
        /// <summary>
        /// byte型epc
        /// </summary>
        public byte[] BEpc
        {
            get
            {
                return mybEpc;
            }
            set
            {
                mybEpc = value;
            }
        }

        private byte myantId;
        /// <summary>
        /// 天线号
        /// </summary>
        public byte AntId
        {
            get
            {
                return myantId;
            }
            set
            {
                myantId = value;
            }
        }

        private byte myrssi;
        /// <summary>
        /// 信号
        /// </summary>
        public byte Rssi
        {
            get
            {
                return myrssi;
            }
            set
            {
                myrssi=value;
            }
        }
        private byte myresult;
        /// <summary>
        /// 返回状态，0x00，成功；0x01，FAIL
        /// </summary>
        public byte Result
        {
            get
            {
                return myresult;
            }
            set
            {
                myresult=value;
            }
        }

        private byte mychildantId;
        /// <summary>
        /// 子天线号
        /// </summary>
        public byte ChildAntId
        {
            get
            {
                return mychildantId;
            }
            set
            {
                mychildantId=value;
            }
        }

        /// <summary>
        /// Holds the seconds-with-fraction number parsed from tag 0x07, such as 1700000000.005,
        /// rather than a count of microseconds.
        /// </summary>
        private double microseconds;
        /// <summary>
        /// 微秒
        /// </summary>
        public double Microseconds
        {
            get
            {
                return microseconds;
            }
            set
            {
                microseconds=value;
            }
        }
        private string strUTC;
        /// <summary>
        /// 时间 年-月-日 24小时时间
        /// </summary>
        public string StrUtc
        {
            get
            {
                return strUTC;
            }
            set
            {
                strUTC=value;
            }
        }

        private uint myfreqPoint;
        /// <summary>
        /// 频点
        /// </summary>
        public uint FrequencyPoint
        {
            get
            {
                return myfreqPoint;
            }
            set
            {
                myfreqPoint=value;
            }
        }

        private byte myphase;
        /// <summary>
        /// 相位
        /// </summary>
        public byte Phase
        {
            get
            {
                return myphase;
            }
            set
            {
                myphase=value;
            }
        }

        private uint mySerialNumber;
        /// <summary>
        /// 序列+time
        /// </summary>
        public uint SerialNumber
        {
            get
            {
                return mySerialNumber;
            }
            set
            {
                mySerialNumber=value;
            }
        }
        /// <summary>
        /// Filled from tag 0x14 through a cast to short, so it can be negative.
        /// </summary>
        private short myRssiBm;
        /// <summary>
        /// 信号dbm
        /// </summary>
        public short RssiDBm
        {
            get
            {
                return myRssiBm;
            }
            set
            {
                myRssiBm=value;
            }
        }
        /// <summary>
        /// 无
        /// </summary>
        public override void pack()
        {
        }

        /// <summary>
        /// 解包
        /// </summary>
        public override void ackUnpack()
        {
            if (cData != null && cData.Length != 0)
            {
                // Bit position in cData. Each Util.CalculateVal call moves it past the bits it
                // read, and the EPC copy moves it by hand, so myoffset / 8 is the next unread
                // byte.
                int myoffset = 0;
                BitArray data = Util.ConvertByteArrayToBitArray(cData);

                // The first 16 bits give the EPC length in bytes. Example: a length of 12 copies
                // bytes 2 to 13 into mybEpc and moves myoffset from 16 to 112, so the antenna byte
                // is byte 14.
                ushort de = (ushort)Util.CalculateVal(ref data, ref myoffset, 16);
                // A zero length copies nothing and leaves Epc and BEpc as they were, and the
                // antenna byte then follows the length field directly.
                if (de > 0)
                {
                    mybEpc = new byte[de];
                    // Array.Copy throws if the length is larger than the number of bytes left
                    // after the length field.
                    Array.Copy(cData, myoffset / 8, mybEpc, 0, de);
                    myEpc = Util.ConvertByteArrayToHexString(mybEpc);
                    // Array.Copy does not go through the bit reader, so the offset has to be moved
                    // past the EPC here before the antenna byte is read.
                    myoffset = myoffset + 8 * de;
                }
                myantId = (byte)Util.CalculateVal(ref data, ref myoffset, 8);
                // The bytes after the antenna are optional tagged fields in any order. The loop
                // stops once the offset reaches the end of cData, and a repeated tag overwrites
                // the earlier value.
                while (myoffset / 8 < cData.Length)
                {
                    // The tag byte sets the width of the value that follows it: one byte for 0x01,
                    // 0x02, 0x06 and 0x09, two for 0x14, four for 0x08 and 0x22, and eight for
                    // 0x07.
                    switch ((byte)Util.CalculateVal(ref data, ref myoffset, 8))
                    {
                        case 0x01:
                            myrssi = (byte)Util.CalculateVal(ref data, ref myoffset, 8);
                            break;
                        case 0x02:
                            myresult = (byte)Util.CalculateVal(ref data, ref myoffset, 8);
                            break;
                        case 0x06:
                            mychildantId = (byte)Util.CalculateVal(ref data, ref myoffset, 8);
                            break;
                        case 0x07:
                            // The field holds two 32-bit words, whole seconds and then a
                            // sub-second part divided by 1000, zero-padded to three digits and
                            // joined after a decimal point. For example, seconds 1700000000 and
                            // sub-second 5000 give "1700000000.005".
                            string t = ((uint)Util.CalculateVal(ref data, ref myoffset, 32)).ToString() + "." +
                                ((uint)Util.CalculateVal(ref data, ref myoffset, 32) / 1000).ToString("D3");
                            microseconds = -1;
                            // If the text does not parse, TryParse sets microseconds to 0 and
                            // strUTC keeps its earlier value.
                            if (double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out microseconds))
                            {
                                // Seconds from the Unix epoch in UTC, turned into local time at
                                // that moment, so StrUtc holds local wall-clock time even though
                                // it is named UTC.
                                DateTime t1 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                                t1 = t1.AddSeconds(microseconds).ToLocalTime();
                                strUTC = t1.ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            break;
                        case 0x08:
                            myfreqPoint = (uint)Util.CalculateVal(ref data, ref myoffset, 32);
                            break;
                        case 0x09:
                            myphase = (byte)Util.CalculateVal(ref data, ref myoffset, 8);
                            break;
                        case 0x14:
                            // The cast to short turns 16-bit values at or above 0x8000 into
                            // negatives. For example, 0xFFB5 becomes -75.
                            myRssiBm = (short)Util.CalculateVal(ref data, ref myoffset, 16);
                            break;
                        case 0x22:
                            mySerialNumber = (uint)Util.CalculateVal(ref data, ref myoffset, 32);
                            break;
                        // Tag 0x23 and unknown tags consume only their tag byte, so the byte after
                        // them is read as the next tag.
                        case 0x23:
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 转为字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // If Epc is null, only the two spaces and the line break are returned, since string
            // concatenation treats null as empty.
            return myEpc + "  \r\n";
        }
    }
}
