/*
 * Decodes a tag-report message that starts with a type byte. ackUnpack then reads a 16-bit EPC
 * length, the EPC bytes, an antenna byte and a run of one-byte tags, each with a fixed-width
 * value. When the type is 0x00 and the EPC is not empty, TransTagEpctoTagData also turns the EPC
 * into printable text in ViewData. It does this by reading 6-bit groups and adding 32 to each
 * group. Fields are never reset between calls, so a reused object keeps values that a later
 * payload does not carry.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// TL日志基础
    /// </summary>
    [Serializable]
    public class LogBaseTlInfo : Message
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LogBaseTlInfo()
        {

        }

        /// <summary>
        /// First payload byte. Only 0x00 makes ackUnpack build ViewData from the EPC.
        /// </summary>
        private byte mytype;
        /// <summary>
        /// 读epc/str？0x00：epc，0x01:str
        /// </summary>
        public byte Type
        {
            get
            {
                return mytype;
            }
            set
            {
                mytype = value;
            }
        }

        /// <summary>
        /// Text of mybEpc produced by Util.ConvertByteArrayToHexString; null until a payload has a
        /// nonzero EPC length.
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
        /// EPC bytes copied as they are from cData. Their count is the 16-bit length field.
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
                myrssi = value;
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
                myresult = value;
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
                mychildantId = value;
            }
        }

        /// <summary>
        /// Receives the parsed number from tag 0x07, whole seconds plus three fractional digits.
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
                microseconds = value;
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
                strUTC = value;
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
                myfreqPoint = value;
            }
        }

        private byte myphase;
        /// <summary>
        /// 阶段
        /// </summary>
        public byte Phase
        {
            get
            {
                return myphase;
            }
            set
            {
                myphase = value;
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
                mySerialNumber = value;
            }
        }
        /// <summary>
        /// Signed value from tag 0x14; the short cast maps 0xFF9C to -100.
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
                myRssiBm = value;
            }
        }
        private string strPre60bitData;
        /// <summary>
        /// 前60位数据
        /// </summary>
        public string Pre60bitData
        {
            get
            {
                return strPre60bitData;
            }
            set
            {
                strPre60bitData = value;
            }
        }

        private byte myFirstCheck;
        /// <summary>
        /// 第一次校验是否成功
        /// </summary>
        public byte FirstCheck
        {
            get
            {
                return myFirstCheck;
            }
            set
            {
                myFirstCheck = value;
            }
        }

        private byte myFirstFlag;
        /// <summary>
        /// 第一次比较标记
        /// </summary>
        public byte FirstFlag
        {
            get
            {
                return myFirstFlag;
            }
            set
            {
                myFirstFlag = value;
            }
        }
        private string strSuf60bitData;
        /// <summary>
        /// 后60位数据
        /// </summary>
        public string Suf60bitData
        {
            get
            {
                return strSuf60bitData;
            }
            set
            {
                strSuf60bitData = value;
            }
        }

        private byte mySecondCheck;
        /// <summary>
        /// 第二次校验是否通过
        /// </summary>
        public byte SecondCheck
        {
            get
            {
                return mySecondCheck;
            }
            set
            {
                mySecondCheck = value;
            }
        }

        private byte mySecondFlag;
        /// <summary>
        /// 第二次比较标记
        /// </summary>
        public byte SecondFlag
        {
            get
            {
                return mySecondFlag;
            }
            set
            {
                mySecondFlag = value;
            }
        }
        /// <summary>
        /// Written only by TransTagEpctoTagData, for type 0x00 with a 16- or 8-byte EPC. In any
        /// other case it keeps its earlier value, which is null on a new object.
        /// </summary>
        private string strDataView;
        /// <summary>
        /// OCT物理数据域
        /// </summary>
        public string ViewData
        {
            get
            {
                return strDataView;
            }
            set
            {
                strDataView = value;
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
                // Bit cursor into cData; myoffset / 8 gives the byte index that the loop below
                // tests against the payload length.
                int myoffset = 0;
                BitArray data = Util.ConvertByteArrayToBitArray(cData);

                mytype = (byte)Util.CalculateVal(ref data, ref myoffset, 8);
                // Because of the type byte, the EPC starts at byte 3. Example: a length of 16
                // copies bytes 3 to 18, moves the offset from 24 to 152, and puts the antenna byte
                // at byte 19.
                ushort epclen = (ushort)Util.CalculateVal(ref data, ref myoffset, 16);
                if (epclen > 0)
                {
                    mybEpc = new byte[epclen];
                    // If the length is larger than the bytes that remain, Array.Copy throws and
                    // nothing after this point is decoded.
                    Array.Copy(cData, myoffset / 8, mybEpc, 0, epclen);
                    myEpc = Util.ConvertByteArrayToHexString(mybEpc);
                    // The copy bypasses the bit reader, so the cursor is moved forward by the EPC
                    // length in bits.
                    myoffset = myoffset + 8 * epclen;

                    // mybEpc has just been filled here, so the text conversion always sees a
                    // non-null array.
                    if (mytype == 0x00)
                    {
                        TransTagEpctoTagData();
                    }
                    
                }
                myantId = (byte)Util.CalculateVal(ref data, ref myoffset, 8);
                // Optional tagged fields follow the antenna byte until the cursor reaches the last
                // byte of cData. A later copy of a tag replaces the earlier value.
                while (myoffset / 8 < cData.Length)
                {
                    // Widths per tag: 8 bits for 0x01, 0x02, 0x06 and 0x09, 16 for 0x14, 32 for
                    // 0x08 and 0x22, and two 32-bit words for 0x07.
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
                            // Builds a decimal string from whole seconds and the second word
                            // divided by 1000 in three digits. Example: 1600000000 and 123456 give
                            // "1600000000.123".
                            string t = ((uint)Util.CalculateVal(ref data, ref myoffset, 32)).ToString() + "." +
                                ((uint)Util.CalculateVal(ref data, ref myoffset, 32) / 1000).ToString("D3");
                            microseconds = -1;
                            // strUTC is set only when the string parses. It is formatted from the
                            // Unix-epoch UTC moment moved into local time.
                            if (double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out microseconds))
                            {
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
                            // A value at or above 0x8000 becomes negative through the short cast.
                            myRssiBm = (short)Util.CalculateVal(ref data, ref myoffset, 16);
                            break;
                        case 0x22:
                            mySerialNumber = (uint)Util.CalculateVal(ref data, ref myoffset, 32);
                            break;
                        // This tag and unknown tags read no value, so the next byte is taken as a
                        // new tag.
                        case 0x23:
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 转成字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A null Epc leaves only the spaces and line break, since concatenating null adds
            // nothing.
            return myEpc + "  \r\n";
        }

        /// <summary>
        /// 将标签epc转换为可视数据
        /// </summary>
        private void TransTagEpctoTagData()
        {
            // Turns the raw EPC into 20 or 10 characters. Each 6-bit group, 0 to 63, plus 32 gives
            // ASCII 32 to 95, so a group of 33 becomes 'A'. EPC lengths other than 16 and 8 leave
            // strDataView unchanged.
            if (mybEpc != null)
            {
                if (mybEpc.Length == 16)
                {
                    int myoffset = 0;
                    BitArray data = Util.ConvertByteArrayToBitArray(mybEpc);
                    byte[] strData = new byte[20];
                    int i = 0;
                    // For a 16-byte EPC, j follows the bit position: groups come from bits 0 to 59
                    // and then from 64 to 123. That makes 20 groups, and bits 60 to 63 and 124 to
                    // 127 are not used.
                    for (int j = 0; j < 15 * 8; j += 6)
                    {
                        // After ten groups, j and myoffset both jump by 4 together so that they
                        // stay equal; the four bits between the two halves are skipped.
                        if(j == 15 * 4)
                        {
                            j = j + 4;
                            myoffset = myoffset + 4;
                        }
                        byte c = (byte)Util.CalculateVal(ref data, ref myoffset, 6);
                        // The shift by 32 puts every value in the printable range, from space to
                        // underscore.
                        strData[i] = (byte)(c + 32);
                        i += 1;
                    }
                    strDataView = Encoding.ASCII.GetString(strData);
                }
                else if (mybEpc.Length == 8)
                {
                    int myoffset = 0;
                    BitArray data = Util.ConvertByteArrayToBitArray(mybEpc);
                    byte[] strData = new byte[10];
                    int i = 0;
                    // An 8-byte EPC gives ten 6-bit groups from bits 0 to 59; the last 4 bits are
                    // not read.
                    for (int j = 0; j < 10 * 6; j += 6)
                    {
                        byte c = (byte)Util.CalculateVal(ref data, ref myoffset, 6);
                        strData[i] = (byte)(c + 32);
                        i += 1;
                    }

                    strDataView = Encoding.ASCII.GetString(strData);
                }
            }

        }
    }
}
