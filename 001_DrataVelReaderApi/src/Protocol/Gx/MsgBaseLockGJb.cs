/*
 * Packs a lock command for the module from an antenna mask, two lock-state bytes, and an optional
 * filter and access password, and reads back its status. Callers set the properties, then pack()
 * writes them into cData and sets w to the byte count. Area and LockParam are always sent; the
 * filter and password appear only when set. ackUnpack() maps a one-byte reply to RtCode and RtMsg.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /** <summary>二代Epc锁标签</summary> */
    [Serializable]
    public class MsgBaseLockGJb : Message
    {
        /// <summary>
        /// 0000 0[天线8][天线7][天线6][天线5][天线4][天线3][天线2][天线1]：指定启动的天线序号
        /// </summary>
        private uint antennaEnable;

        /// <summary>
        ///  访问密码区选择： 
        ///    0x00 为解锁，可读写 
        ///    0x80 为永久解锁，可读写，无法再锁定为只读 
        ///    0xC0 为锁定为只读状态
        ///    后7位保留
        /// </summary>
        private byte area;

        /// <summary>
        /// EPC区， 用户数据区选择： 
        /// 0x00 为解锁，可读写 
        /// 0x80 为永久解锁，可读写，无法再锁定为只读 
        /// 0xC0 为锁定为只读状态
        /// </summary>
        private byte lockParam;

        /// <summary>过滤信息</summary>
        private ParamEpcFilter filter;

        /// <summary>锁定密码，4字节十六进制字符串</summary>
        private String hexPassword;

        /// <summary>
        /// 获取开启的天线号
        /// </summary>
        /// <returns>开启的天线号</returns>
        /// <summary>
        /// 设置开启的天线号
        /// </summary>
        /// <param name="antennaEnable">开启的天线号</param>
        public uint AntennaEnable { get => antennaEnable; set => antennaEnable = value; }

        /// <summary>
        /// 获取访问密码锁定参数
        /// </summary>
        /// <returns>访问密码锁定参数</returns>
        /// <summary>
        /// 设置访问密码锁定参数 ，必需（值为以下合法参数：0x00，0x80,0xC0）
        /// </summary>
        /// <param name="area">访问密码锁定参数  </param>
        public byte Area { get => area; set => area = value; }

        /// <summary>
        /// 获取锁定参数
        /// </summary>
        /// <returns>锁定参数</returns>
        /// <summary>
        /// 设置锁定参数，必需（值为以下合法参数：0x00，0x80,0xC0）
        /// </summary>
        /// <param name="lockParam">锁定的参数 </param>
        public byte LockParam { get => lockParam; set => lockParam = value; }

        /// <summary>
        /// 获取过滤器
        /// </summary>
        /// <returns> 过滤器bean</returns>
        /// <summary>
        /// 设置过滤器
        /// </summary>
        /// <param name="filter">过滤器</param>
        public ParamEpcFilter Filter { get => filter; set => filter = value; }

        /// <summary>
        /// 获取锁定标签使用的密码
        /// </summary>
        /// <returns>访问标签的密码</returns>
        /// <summary>
        /// 设置锁定标签使用的密码，最大长度4个字节
        /// </summary>
        /// <param name="accessPasswordStr">4字节的访问密码，若以字符串Hex,则长度为8 </param>
        public string HexPassword { get => hexPassword; set => hexPassword = value; }

        /// <summary>
        /// 构造方法
        /// </summary>
        public MsgBaseLockGJb() : base()
        {
            // A base command, as the inventory commands, with its own message id.
            msgType = new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
            msgType.msgId = 0x62;
            // w stays 0 until pack computes the payload length.
            this.w = 0;
        }

        /** <summary> 锁标签消息pack方法，辅助类生成消息供底层实现用 </summary> */
        public override void pack()
        {
            // Bits are written into a BUFFER_SIZE-byte scratch area and trimmed at the end, so
            // only the fields actually written reach cData.
            bool[] sendBuffBits = new bool[8 * BUFFER_SIZE];
            int offSet = 0;
            // The mandatory header is the 32-bit antenna mask, then the area and lockParam bytes:
            // 48 bits, or 6 bytes when nothing optional is set. Both lock bytes are sent exactly
            // as assigned, whatever their value.
            Util.ConvertIntToBitArray(antennaEnable, 32).CopyTo(sendBuffBits, offSet);
            offSet += 32;

            Util.ConvertIntToBitArray(area, 8).CopyTo(sendBuffBits, offSet);
            offSet += 8;

            Util.ConvertIntToBitArray(lockParam, 8).CopyTo(sendBuffBits, offSet);
            offSet += 8;

            byte[] temp;
            // The filter goes as tag 1, then a 16-bit count of its bytes, then the bytes; e.g. a
            // 6-byte filter adds 8+16+48 = 72 bits.
            if (null != filter)
            {
                Util.ConvertIntToBitArray(1u, 8).CopyTo(sendBuffBits, offSet);
                offSet += 8;
                temp = filter.toBytes();
                Util.ConvertIntToBitArray((uint)temp.Length, 16).CopyTo(sendBuffBits, offSet);
                offSet += 16;
                Util.ConvertByteArrayToBitArray(temp).CopyTo(sendBuffBits, offSet);
                offSet += 8 * temp.Length;
            }
            // The password uses tag 2 here, not tag 5 as in the national-standard inventory, and
            // has no length field; a 4-byte password adds 40 bits, giving 88 bits (11 bytes) with
            // no filter.
            if (!string.IsNullOrEmpty(hexPassword))
            {
                Util.ConvertIntToBitArray(2u, 8).CopyTo(sendBuffBits, offSet);
                offSet += 8;
                temp = Util.ConvertHexStringToByteArray(hexPassword);
                Util.ConvertByteArrayToBitArray(temp).CopyTo(sendBuffBits, offSet);
                offSet += 8 * temp.Length;
            }
            // All fields are byte-sized, so offSet is a multiple of 8 and w ends as offSet/8.
            bool[] trimmedBits = new bool[offSet];
            Array.Copy(sendBuffBits, 0, trimmedBits, 0, offSet);
            cData = Util.ConvertBitArrayToByteArray(trimmedBits);
            w = cData.Length;
        }

        /** <summary> 锁标签命令应答消息解析方法 </summary> */
        public override void ackUnpack()
        {
            // This status table covers codes 0–13; codes 10 and 12 share the FailEpcProt label but
            // have different text.
            Dictionary<byte, String> rtStatusCheck = new Dictionary<byte, String>
                {
                    {0, "RtSuccess: Command Succeeded" },
                    {1, "FailWorkRegion: Unknown Work region"},
                    {2, "FailWorkFreq: Frequency is not support"},
                    {3, "FailHoping: Hoping status not same to the hoping parameter"},
                    {4, "FailBufOver: Return buffer is overflow"},
                    {5, "FailAntBad: Antenna has don't been connected or is damaged"},
                    {6, "FailFilterUnsupport: Filter is not supported" },
                    {7, "FailFilter1: EPC Length is less than that of tags with set Filter" },
                    {8, "FailFilter2: Words to filter is overflow" },
                    {9, "FailFilter3: EPC is not similar with set filter" },
                    {10, "FailEpcProt: Tag EPC Faill to reading" },
                    {11, "FailInvalid: Command Invalid Content"},
                    {12, "FailEpcProt: Tag EPC Fail to writing" },
                    {13, "FailOther: Other error" },
                };
            // Only an exactly one-byte reply is read; anything else leaves RtCode and RtMsg
            // untouched, and an unlisted code sets RtCode without changing RtMsg.
            if ((null != cData) && (cData.Length == 1))
            {
                RtCode = cData[0];
                if (rtStatusCheck.ContainsKey(RtCode))
                {
                    RtMsg = rtStatusCheck[RtCode];
                }
            }
        }
    }
}
