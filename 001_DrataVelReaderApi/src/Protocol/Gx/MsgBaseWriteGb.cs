/*
 * Builds the base-category write-tag request with message id 0x51 and reads back the reader's
 * status code. The packed layout matches MsgBaseWriteGJb: a 32-bit antenna mask, an 8-bit area and
 * a 16-bit start address come first. An untagged, length-prefixed data block follows when data is
 * present, then optional parameters tagged 1 (filter), 2 (password), and 3, 4 and 5 (single-byte
 * flags). Properties only store values; pack reads the fields and writes cData, and ackUnpack
 * later maps the first reply byte to RtCode and RtMsg.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;
    using DrataVel.Reader.Api.Utils;

    /// <summary>
    /// 新增GBT28847协议写标签指令
    /// </summary>
    [Serializable]
    public class MsgBaseWriteGb : Message
    {
        /// <summary>
        /// 天线
        /// </summary>
        private uint antennaEnable;
        /// <summary>
        /// 区域
        /// </summary>
        private byte area;
        /// <summary>
        /// 地址
        /// </summary>
        private ushort start;
        /// <summary>
        /// 16进制的数据
        /// </summary>
        private string hexWriteData;
        /// <summary>
        /// 要写的数据
        /// </summary>
        private byte[] writeData;
        /// <summary>
        /// 过滤
        /// </summary>
        private ParamEpcFilter filter;
        /// <summary>
        /// 密码
        /// </summary>
        private string hexPassword;
        /// <summary>
        /// 鉴权方式
        /// </summary>
        private byte authType;
        /// <summary>
        /// 识读器自动断开连接的技能
        /// </summary>
        private byte isFmshDispose;
        /// <summary>
        /// 保持载波功率
        /// </summary>
        private byte keepCarrier;
        /// <summary>
        /// 写之前先锁定
        /// </summary>
        private byte lockBeforeWrite;

        /// <summary>
        /// 天线号
        /// </summary>
        public uint AntennaEnable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Written as a full 32-bit field at the very start of the frame.
                return this.antennaEnable;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.antennaEnable = value;
            }
        }

        /// <summary>
        /// memBank：0x0 = GB/T 31928-2015 定义的G0 区（保留区）；0x1 = GB/T
        /// 31928-2015 定义的G1 区（EPC 标签）
        /// </summary>
        public byte Area
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // One byte, placed after the antenna mask.
                return this.area;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.area = value;
            }
        }

        /// <summary>
        /// 地址  0
        /// </summary>
        public ushort Start
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Written as 16 bits directly after the area.
                return this.start;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.start = value;
            }
        }

        /// <summary>
        /// 写16进制数据
        /// </summary>
        public string HexWriteData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.hexWriteData;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The hex string itself is never packed; only the bytes derived from it are.
                this.hexWriteData = value;
                // A null or empty string leaves the previous bytes in place, and a conversion
                // failure throws.
                if (!string.IsNullOrEmpty(this.hexWriteData))
                {
                    this.writeData = Util.ConvertHexStringToByteArray(this.hexWriteData);
                }
            }
        }

        /// <summary>
        /// 要写的数据
        /// </summary>
        public byte[] BwriteData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // pack sends whatever writeData holds, which comes from BwriteData or from
                // HexWriteData (the latter only when non-empty), whichever was assigned last.
                return this.writeData;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.writeData = value;
            }
        }

        /// <summary>
        /// 数据过滤，过滤的标签
        /// </summary>
        public ParamEpcFilter Filter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Null means no tag 1 block; otherwise its bytes go out after a 16-bit length in
                // bytes.
                return this.filter;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.filter = value;
            }
        }

        /// <summary>
        /// 16进制的密码   如果Bank区域等于T1(EPC)，则此条命令应该直接Byte流来进行，而不是XML的Byte，从Length，EPC等等
        /// </summary>
        public string HexPassword
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Null or empty omits tag 2, and the hex is turned into bytes only when pack runs.
                return this.hexPassword;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.hexPassword = value;
            }
        }

        /// <summary>
        /// 鉴权方式  1个字节（可选字段）  null
        /// </summary>
        public byte AuthType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Left at 255, tag 3 is omitted, so 255 itself can never be sent as an auth type.
                return this.authType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.authType = value;
            }
        }

        /// <summary>
        /// IsFmshDispose 识读器自动断开连接的技能  1个字节（可选字段）  null
        /// </summary>
        public byte IsFmshDispose
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Tag 4 carries this byte unless it is 255.
                return this.isFmshDispose;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.isFmshDispose = value;
            }
        }

        /// <summary>
        /// 保持载波功率  1个字节（可选字段）  为1表示保持载波功率  null
        /// </summary>
        public byte KeepCarrier
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Tag 5 carries this byte unless it is 255.
                return this.keepCarrier;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.keepCarrier = value;
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsgBaseWriteGb()
        {
            // 255 is the "not set" marker that pack checks for each optional byte.
            this.authType = 255;
            this.isFmshDispose = 255;
            this.keepCarrier = 255;
            this.lockBeforeWrite = 255;
            try
            {
                // Any exception while setting up the message type is swallowed, so nothing from
                // this block escapes the constructor.
                msgType = new MsgType();
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                this.msgType.msgId = 0x51;
                w = 0;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 命令序列化，组成byte发送流
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void pack()
        {
            // Sized from BUFFER_SIZE, so a frame longer than BUFFER_SIZE bytes cannot be packed.
            bool[] bits = new bool[8 * BUFFER_SIZE];
            int offset = 0;
            Util.ConvertIntToBitArray(this.antennaEnable, 0x20).CopyTo(bits, offset);
            offset += 0x20;
            Util.ConvertIntToBitArray(this.area, 8).CopyTo(bits, offset);
            offset += 8;
            Util.ConvertIntToBitArray(this.start, 0x10).CopyTo(bits, offset);
            offset += 0x10;
            // Null or empty data drops both the length and the bytes, so the frame goes straight
            // from the start field to the optional tags.
            if ((this.writeData != null) && (this.writeData.Length != 0))
            {
                // The count is in bytes: two data bytes are announced as 2, followed by 16 bits of
                // data.
                Util.ConvertIntToBitArray((uint) this.writeData.Length, 0x10).CopyTo(bits, offset);
                offset += 0x10;
                Util.ConvertByteArrayToBitArray(this.writeData).CopyTo(bits, offset);
                offset += 8 * this.writeData.Length;
            }
            byte[] buffer;
            if (this.filter != null)
            {
                // Tags appear in fixed ascending order from 1 to 5, each only when its value is
                // set.
                Util.ConvertIntToBitArray(1, 8).CopyTo(bits, offset);
                offset += 8;
                byte[] buffer2 = this.filter.toBytes();
                // The prefix counts filter bytes, so a 6-byte filter gives 0x0006 followed by 48
                // bits.
                Util.ConvertIntToBitArray((uint) buffer2.Length, 0x10).CopyTo(bits, offset);
                offset += 0x10;
                Util.ConvertByteArrayToBitArray(buffer2).CopyTo(bits, offset);
                offset += 8 * buffer2.Length;
            }
            if (!string.IsNullOrEmpty(this.hexPassword))
            {
                Util.ConvertIntToBitArray(2, 8).CopyTo(bits, offset);
                offset += 8;
                // Bad hex in the password is only reported here, when pack runs.
                buffer = Util.ConvertHexStringToByteArray(this.hexPassword);
                Util.ConvertByteArrayToBitArray(buffer).CopyTo(bits, offset);
                offset += 8 * buffer.Length;
            }
            if (0xff != this.authType)
            {
                Util.ConvertIntToBitArray(3, 8).CopyTo(bits, offset);
                offset += 8;
                Util.ConvertIntToBitArray(this.authType, 8).CopyTo(bits, offset);
                offset += 8;
            }
            if (0xff != this.isFmshDispose)
            {
                Util.ConvertIntToBitArray(4, 8).CopyTo(bits, offset);
                offset += 8;
                Util.ConvertIntToBitArray(this.isFmshDispose, 8).CopyTo(bits, offset);
                offset += 8;
            }
            if (0xff != this.keepCarrier)
            {
                Util.ConvertIntToBitArray(5, 8).CopyTo(bits, offset);
                offset += 8;
                Util.ConvertIntToBitArray(this.keepCarrier, 8).CopyTo(bits, offset);
                offset += 8;
            }
            // Example: mask 1, area 0, start 2, two data bytes and authType 0 give
            // 32+8+16+16+16+8+8 = 104 bits, a 13-byte payload.
            bool[] packedBits = new bool[offset];
            Array.Copy(bits, 0, packedBits, 0, offset);
            this.cData = Util.ConvertBitArrayToByteArray(packedBits);
            this.w = this.cData.Length;
        }

        /// <summary>
        /// 命令反序列化，byte流转换为命令类型对象
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ackUnpack()
        {
            // The table is rebuilt on each call, and its entries take their text from the string
            // table by index.
            Dictionary<byte, string> dictionary = new Dictionary<byte, string> {
                { 
                    0,
                    StringTable.Get(0xc26)
                },
                { 
                    1,
                    StringTable.Get(0xdae)
                },
                { 
                    2,
                    StringTable.Get(0xddc)
                },
                { 
                    3,
                    StringTable.Get(0x12e0)
                },
                { 
                    4,
                    StringTable.Get(0x101e)
                },
                { 
                    5,
                    StringTable.Get(0x1042)
                },
                { 
                    6,
                    StringTable.Get(0x115c)
                },
                { 
                    7,
                    StringTable.Get(0x1186)
                },
                { 
                    8,
                    StringTable.Get(0x1068)
                },
                { 
                    9,
                    StringTable.Get(0x1098)
                },
                { 
                    10,
                    StringTable.Get(0x10c0)
                },
                { 
                    11,
                    StringTable.Get(0xd06)
                },
                { 
                    12,
                    StringTable.Get(0x10e6)
                },
                { 
                    13,
                    StringTable.Get(0x110c)
                }
            };
            // A null or empty reply leaves RtCode and RtMsg untouched; extra bytes after the first
            // are ignored.
            if ((this.cData != null) && (this.cData.Length != 0))
            {
                this.RtCode = this.cData[0];
                // Only codes 0 to 13 carry text; any other first byte is still stored as RtCode.
                if (dictionary.ContainsKey(this.RtCode))
                {
                    this.RtMsg = dictionary[this.RtCode];
                }
            }
        }
    }
}
