/*
 * Builds the base-category request with message id 0xE0 that sets antenna timing values, and reads
 * the one-byte result the reader returns. Callers set AntTime, FrequencyTime, optional DicAntTime
 * entries and IsPersistence. pack then writes them into cData as a run of one-byte tags, each
 * followed by a 16-bit value. After the reply lands in cData, ackUnpack turns its status byte into
 * RtCode and, for known codes, RtMsg.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;
    using DrataVel.Reader.Api.Utils;

    /// <summary>
    /// Holds the values pack serializes; the class performs no range checks on them.
    /// </summary>
    public class MsgBaseSetResidenceTime : Message
    {
        /// <summary>
        /// 天线工作时间
        /// </summary>
        private ushort antTime;
        /// <summary>
        /// 天线间间隔
        /// </summary>
        private ushort frequencyTime;
        /// <summary>
        /// 设置是否掉电保存，扩展指令
        /// </summary>
        private int isPersistence;
        /// <summary>
        /// 存放设置时间的数组
        /// </summary>
        private Dictionary<byte, ushort> dicAntTime;

        /// <summary>
        /// 存储设置时间的参数
        /// </summary>
        public Dictionary<byte, ushort> DicAntTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Extra entries sent after the two fixed values; when null, pack writes only the
                // fixed part.
                return this.dicAntTime;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.dicAntTime = value;
            }
        }

        /// <summary>
        /// 天线工作时间
        /// </summary>
        public ushort AntTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Sent under tag 1 as 16 bits.
                return this.antTime;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.antTime = value;
            }
        }

        /// <summary>
        /// 驻留时间
        /// </summary>
        public ushort FrequencyTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Sent under tag 2 as 16 bits.
                return this.frequencyTime;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.frequencyTime = value;
            }
        }

        /// <summary>
        /// 获取设置副频点是否掉电不保存命令，0x00表示掉电不保存，0x01代表掉电保存
        /// </summary>
        public int IsPersistence
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Only 0 changes the request, making pack append tag 0xFF with value 0; 1, the
                // default, and every other value add nothing.
                return this.isPersistence;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.isPersistence = value;
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsgBaseSetResidenceTime()
        {
            // Defaulting to 1 means a freshly built request carries no persistence trailer.
            this.isPersistence = 1;
            try
            {
                msgType = new MsgType();
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                this.msgType.msgId = 0xe0;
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
            // Scratch buffer sized for the largest frame, so the total output is capped at
            // BUFFER_SIZE bytes; only the first offset bits are kept at the end.
            bool[] bits = new bool[BUFFER_SIZE * 8];
            int offset = 0;
            Util.ConvertIntToBitArray(1, 8).CopyTo(bits, offset);
            offset += 8;
            Util.ConvertIntToBitArray(this.antTime, 0x10).CopyTo(bits, offset);
            offset += 0x10;
            Util.ConvertIntToBitArray(2, 8).CopyTo(bits, offset);
            offset += 8;
            Util.ConvertIntToBitArray(this.frequencyTime, 0x10).CopyTo(bits, offset);
            offset += 0x10;
            if (this.dicAntTime != null)
            {
                foreach (KeyValuePair<byte, ushort> pair in this.dicAntTime)
                {
                    // Each entry's tag is its key plus 0x10, cast to a byte, so key 3 goes out as
                    // tag 0x13 and key 0xF0 would wrap to 0x00.
                    Util.ConvertIntToBitArray((byte)(pair.Key + 0x10), 8).CopyTo(bits, offset);
                    offset += 8;
                    Util.ConvertIntToBitArray(pair.Value, 0x10).CopyTo(bits, offset);
                    offset += 0x10;
                }
            }
            // Example: with no extra entries and persistence left at 1, the frame is 8+16+8+16 =
            // 48 bits, 6 bytes; setting IsPersistence to 0 adds 16 bits, giving 8 bytes.
            if (this.isPersistence == 0)
            {
                Util.ConvertIntToBitArray(0xff, 8).CopyTo(bits, offset);
                offset += 8;
                Util.ConvertIntToBitArray((uint) this.isPersistence, 8).CopyTo(bits, offset);
                offset += 8;
            }
            // Cuts the scratch buffer down to the bits actually written before they are turned
            // into bytes.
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
            Dictionary<byte, string> dictionary = new Dictionary<byte, string> {
                { 
                    0,
                    StringTable.Get(0xc26)
                },
                { 
                    1,
                    StringTable.Get(0x11e0)
                },
                { 
                    2,
                    StringTable.Get(0x1294)
                }
            };
            // Only a reply of exactly one byte is read; any other length leaves RtCode and RtMsg
            // as they were.
            if ((this.cData != null) && (this.cData.Length == 1))
            {
                this.RtCode = this.cData[0];
                // Codes 0 to 2 get text from the string table; any other code sets RtCode but
                // leaves RtMsg unchanged.
                if (dictionary.ContainsKey(this.RtCode))
                {
                    this.RtMsg = dictionary[this.RtCode];
                }
            }
        }
    }
}
