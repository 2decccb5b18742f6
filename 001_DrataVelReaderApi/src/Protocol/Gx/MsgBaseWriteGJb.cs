/*
 * Builds the base-category write-tag request with message id 0x61 and decodes the reader's status
 * reply. Callers set the antenna mask, area, start address and data, plus any optional filter,
 * password and one-byte flags. pack lays out the fixed part, then the data block when present,
 * then each optional parameter as a one-byte tag in ascending order from 1 to 5. The byte flags
 * use 255 as "not set", so the constructor puts them there and pack skips any flag still at 255.
 * ackUnpack reads the first reply byte as RtCode and looks up its text.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
    using DrataVel.Reader.Api.Utils;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// 新增GJB协议写标签指令
    /// </summary>
    [Serializable]
    public class MsgBaseWriteGJb : Message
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
        /// 天线号
        /// </summary>
        public uint AntennaEnable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Packed first, as a 32-bit field.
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
                // Packed as 8 bits right after the antenna field.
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
                // Packed as 16 bits after the area byte.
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
                // The conversion runs here, so any error from it surfaces at assignment rather
                // than in pack; a null or empty string keeps whatever writeData already held.
                this.hexWriteData = value;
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
                // pack reads only these bytes, and setting BwriteData does not update
                // HexWriteData, so the two can differ.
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
                // When non-null, pack sends it under tag 1 with a 16-bit length prefix.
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
                // Converted from hex only inside pack and sent under tag 2, with the bytes
                // directly after the tag and no length prefix.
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
                // 255 is reserved to mean "omit"; any other value is sent under tag 3.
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
                // 255 omits it; any other value goes out under tag 4.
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
                // 255 omits it; any other value goes out under tag 5.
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
        public MsgBaseWriteGJb()
        {
            // 255 marks the three optional flags as unset, so a default request carries none of
            // tags 3 to 5.
            this.authType = 255;
            this.isFmshDispose = 255;
            this.keepCarrier = 255;
            try
            {
                msgType = new MsgType();
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                this.msgType.msgId = 0x61;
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
            // Fixed scratch buffer: the whole frame must fit in BUFFER_SIZE bytes, and only the
            // written prefix is kept.
            bool[] bits = new bool[8 * BUFFER_SIZE];
            int offset = 0;
            Util.ConvertIntToBitArray(this.antennaEnable, 0x20).CopyTo(bits, offset);
            offset += 0x20;
            Util.ConvertIntToBitArray(this.area, 8).CopyTo(bits, offset);
            offset += 8;
            Util.ConvertIntToBitArray(this.start, 0x10).CopyTo(bits, offset);
            offset += 0x10;
            // The data block is a 16-bit byte count followed by the bytes, and it is left out
            // entirely when there is no data. Because it has no tag, it sits between start and the
            // first optional tag. Example: four data bytes give a count of 4 followed by 32 bits.
            if ((this.writeData != null) && (this.writeData.Length != 0))
            {
                Util.ConvertIntToBitArray((uint) this.writeData.Length, 0x10).CopyTo(bits, offset);
                offset += 0x10;
                Util.ConvertByteArrayToBitArray(this.writeData).CopyTo(bits, offset);
                offset += 8 * this.writeData.Length;
            }
            byte[] buffer;
            if (this.filter != null)
            {
                Util.ConvertIntToBitArray(1, 8).CopyTo(bits, offset);
                offset += 8;
                // The filter's own serialization decides its bytes, and the 16-bit prefix holds
                // their count in bytes, not bits.
                byte[] buffer2 = this.filter.toBytes();
                Util.ConvertIntToBitArray((uint) buffer2.Length, 0x10).CopyTo(bits, offset);
                offset += 0x10;
                Util.ConvertByteArrayToBitArray(buffer2).CopyTo(bits, offset);
                offset += 8 * buffer2.Length;
            }
            if (!string.IsNullOrEmpty(this.hexPassword))
            {
                Util.ConvertIntToBitArray(2, 8).CopyTo(bits, offset);
                offset += 8;
                // An error from converting a bad hex password surfaces here, during pack.
                buffer = Util.ConvertHexStringToByteArray(this.hexPassword);
                Util.ConvertByteArrayToBitArray(buffer).CopyTo(bits, offset);
                offset += 8 * buffer.Length;
            }
            // Tags 3 to 5 each carry a single byte value after the tag byte.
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
            // Example: antenna mask 1, area 1, start 0, four data bytes and no options give
            // 32+8+16+16+32 = 104 bits, a 13-byte payload.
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
            // The lookup table is rebuilt on every call, and its entries take their text from the
            // string table by index.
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
            // Any non-empty reply is accepted; only its first byte is read, and the bytes after it
            // are ignored.
            if ((this.cData != null) && (this.cData.Length != 0))
            {
                this.RtCode = this.cData[0];
                // Codes 0 to 13 have text in the table; an unknown code still sets RtCode but
                // leaves RtMsg as it was.
                if (dictionary.ContainsKey(this.RtCode))
                {
                    this.RtMsg = dictionary[this.RtCode];
                }
            }
        }
    }
}
