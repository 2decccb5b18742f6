/*
 * Decodes one tag-read report from the frame in cData into EPC, PC, antenna number and a set of
 * optional tagged fields. ackUnpack walks the payload with a single bit offset: first a
 * length-prefixed EPC, then a fixed PC and antenna number, then a loop of one-byte parameter IDs,
 * each followed by its own payload. Each byte-array field is stored twice, raw and as the string
 * from Util.ConvertByteArrayToHexString, and ackUnpack is the only code that fills both together.
 * Unpacking a new frame into the same instance overwrites only the fields present in that frame;
 * the rest keep their old values.
 */
using System;
using System.Collections;
using DrataVel.Reader.Api.Utils;
namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class LogBaseGJbInfo : Message
    {
        /// <summary>
        /// ackUnpack sets this together with _bepc, but the setters are independent, so assigning
        /// Epc later does not change BEpc and the two can disagree.
        /// </summary>
        private string _epc;
        /// <summary>
        /// 电子标签的EPC号, 显示16进制字符串格式
        /// </summary>
        public string Epc
        {
            get
            {
                return _epc;
            }
            set
            {
                _epc = value;
            }
        }

        /// <summary>
        /// Left as it was (null on a new instance) when the EPC length is zero, whereas _btid,
        /// _buser and _bepcBlock become empty arrays for a zero length.
        /// </summary>
        private Byte[] _bepc;
        /// <summary>
        /// 电子标签的EPC号
        /// </summary>
        public Byte[] BEpc
        {
            get
            {
                return _bepc;
            }
            set
            {
                _bepc = value;
            }
        }

        private string _tid;
        /// <summary>
        /// 电子标签的TID号, 显示16进制字符串格式
        /// </summary>
        public string Tid
        {
            get
            {
                return _tid;
            }
            set
            {
                _tid = value;
            }
        }

        private Byte[] _btid;
        /// <summary>
        /// 电子标签的TID号
        /// </summary>
        public Byte[] BTid
        {
            get
            {
                return _btid;
            }
            set
            {
                _btid = value;
            }
        }

        private ushort _pc;
        /// <summary>
        /// 电子标签的PC串字
        /// </summary>
        public ushort Pc
        {
            get
            {
                return _pc;
            }
            set
            {
                _pc = value;
            }
        }

        private Byte _antId;
        /// <summary>
        /// 读取数据所使用的天线号
        /// </summary>
        public Byte AntId
        {
            get
            {
                return _antId;
            }
            set
            {
                _antId = value;
            }
        }

        private Byte _rssi;
        /// <summary>
        /// 信号强度
        /// </summary>
        public Byte Rssi
        {
            get
            {
                return _rssi;
            }
            set
            {
                _rssi = value;
            }
        }

        private Byte _result;
        /// <summary>
        /// 读取结果
        /// </summary>
        public Byte Result
        {
            get
            {
                return _result;
            }
            set
            {
                _result = value;
            }
        }
        private string _userdata;
        /// <summary>
        /// 电子标签的用户数据, 显示16进制字符串格式
        /// </summary>
        public string Userdata
        {
            get
            {
                return _userdata;
            }
            set
            {
                _userdata = value;
            }
        }

        private Byte[] _buser;
        /// <summary>
        /// 电子标签的用户数据
        /// </summary>
        public Byte[] BUser
        {
            get
            {
                return _buser;
            }
            set
            {
                _buser = value;
            }
        }

        private uint _frequencyPoint;
        /// <summary>
        /// 读取时使用的频点
        /// </summary>
        public uint FrequencyPoint
        {
            get
            {
                return _frequencyPoint;
            }
            set
            {
                _frequencyPoint = value;
            }
        }

        private Byte _phase;
        /// <summary>
        /// 电子标签使用的相位信息
        /// </summary>
        public Byte Phase
        {
            get
            {
                return _phase;
            }
            set
            {
                _phase = value;
            }
        }
        private string _epcBlock;
        /// <summary>
        /// 电子标签的EPC块数据, 显示16进制字符串格式
        /// </summary>
        public string EpcBlock
        {
            get
            {
                return _epcBlock;
            }
            set
            {
                _epcBlock = value;
            }
        }

        private Byte[] _bepcBlock;
        /// <summary>
        /// 电子标签的EPC块数据
        /// </summary>
        public Byte[] BEpcBlock
        {
            get
            {
                return _bepcBlock;
            }
            set
            {
                _bepcBlock = value;
            }
        }

        public LogBaseGJbInfo()
        {
        }

        /// <summary>
        /// An overrunning length makes it return quietly, keeping fields already parsed and leaving
        /// later ones untouched. Trace for a 9-byte frame whose first two bytes give EPC length 2:
        /// EPC is bytes 2–3, PC bytes 4–5, antenna byte 6, ID 0x01 at byte 7 and RSSI at byte 8;
        /// offset then reaches 72 bits and the loop ends.
        /// </summary>
        public override void ackUnpack()
        {
            // Null or empty cData leaves every field as it was.
            if (this.cData != null && this.cData.Length > 0)
            {
                // offset counts bits, not bytes: offset / 8 is the byte index handed to
                // Array.Copy, and each copied block moves it on by 8 × its length.
                int offset = 0;

                BitArray data = Util.ConvertByteArrayToBitArray(cData);

                UInt16 epclen = (UInt16)Util.CalculateVal(ref data, ref offset, 16);
                // The bound is the number of bytes after this length field; for example, a 10-byte
                // frame accepts an EPC length of at most 8.
                if (epclen > this.cData.Length - offset / 8)
                {
                    return;
                }
                if (epclen > 0)
                {
                    this._bepc = new byte[epclen];
                    Array.Copy(cData, offset / 8, _bepc, 0, epclen);
                    this._epc = Util.ConvertByteArrayToHexString(this._bepc);
                    offset += 8 * epclen;
                }

                // PC (2 bytes) and antenna number (1 byte) directly follow the EPC and carry no
                // parameter ID.
                this._pc = (ushort)Util.CalculateVal(ref data, ref offset, 16);
                this._antId = (byte)Util.CalculateVal(ref data, ref offset, 8);

                // Each pass reads one parameter ID, and the matching case consumes that
                // parameter's payload, so the next pass starts on the next ID.
                while (offset / 8 < this.cData.Length)
                {
                    Byte paramId = (Byte)Util.CalculateVal(ref data, ref offset, 8);
                    switch (paramId)
                    {
                        // 0x01 RSSI and 0x02 result each carry one byte.
                        case 0x01:
                            this._rssi = (Byte)Util.CalculateVal(ref data, ref offset, 8);
                            break;
                        case 0x02:
                            this._result = (Byte)Util.CalculateVal(ref data, ref offset, 8);
                            break;
                        // TID uses the same 2-byte length prefix and bound check as the EPC; a bad
                        // length ends parsing with earlier parameters kept.
                        case 0x03:
                            UInt16 tidlen = (UInt16)Util.CalculateVal(ref data, ref offset, 16);
                            if (tidlen > this.cData.Length - offset / 8)
                            {
                                return;
                            }
                            // Allocated even for length zero, so BTid becomes an empty array while
                            // Tid keeps its previous string.
                            this._btid = new byte[tidlen];
                            if (tidlen > 0)
                            {
                                Array.Copy(cData, offset / 8, _btid, 0, tidlen);
                                this._tid = Util.ConvertByteArrayToHexString(this._btid);
                                offset += 8 * tidlen;
                            }
                            break;
                        // User data follows the TID pattern: length, bound check, copy, hex
                        // string.
                        case 0x04:
                            UInt16 ulen = (UInt16)Util.CalculateVal(ref data, ref offset, 16);
                            if (ulen > this.cData.Length - offset / 8)
                            {
                                return;
                            }
                            this._buser = new byte[ulen];
                            if (ulen > 0)
                            {
                                Array.Copy(cData, offset / 8, _buser, 0, ulen);
                                this._userdata = Util.ConvertByteArrayToHexString(this._buser);
                                offset += 8 * ulen;
                            }
                            break;
                        case 0x08:
                            // The only four-byte parameter, so offset moves on 32 bits.
                            this._frequencyPoint = (uint)Util.CalculateVal(ref data, ref offset, 32);
                            break;
                        case 0x09:
                            this._phase = (byte)Util.CalculateVal(ref data, ref offset, 8);
                            break;
                        case 0x0A:
                            // EPC block data, length-prefixed and checked like the TID.
                            UInt16 EpcBlocklen = (UInt16)Util.CalculateVal(ref data, ref offset, 16);
                            if (EpcBlocklen > this.cData.Length - offset / 8)
                            {
                                return;
                            }
                            this._bepcBlock = new byte[EpcBlocklen];
                            if (EpcBlocklen > 0)
                            {
                                Array.Copy(cData, offset / 8, _bepcBlock, 0, EpcBlocklen);
                                this._epcBlock = Util.ConvertByteArrayToHexString(this._bepcBlock);
                                offset += 8 * EpcBlocklen;
                            }
                            break;
                        // An unknown ID consumes only its own byte; the next byte is then read as
                        // another parameter ID.
                        default:
                            break;
                    }
                }
            }
        }
    }
}
