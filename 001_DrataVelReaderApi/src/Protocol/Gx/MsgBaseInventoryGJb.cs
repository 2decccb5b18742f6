/*
 * Packs a national-standard inventory command for the module and reads back its status. Callers
 * set the antenna mask and mode, plus any of the optional filter, TID, user-data, EPC-block,
 * password and timeout settings. pack() turns these into cData and stores the byte count in w.
 * ackUnpack() maps a one-byte reply to RtCode and RtMsg. pack reads the fields at the moment it
 * runs, so properties changed afterwards are not in cData until pack runs again.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary> 国标盘点 </summary>
    [Serializable]
    public class MsgBaseInventoryGJb : Message
    {
        /// <summary>  /// 0000 0[Antenna 8][Antenna 7][Antenna 6][Antenna 5][Antenna 4][Antenna 3][Antenna 2][Antenna 1]：要启动的天线序号 /// </summary>
        private uint antennaEnable;

        /// <summary> 0：单次盘点时不返回数据区。  /// 1：单次盘点时返回数据区。  /// 盘点方式为单次时有效。  /// </summary>
        private byte inventoryMode;

        /// <summary> 过滤信息 </summary>
        private ParamEpcFilter filter;

        /// <summary> 需要读取TID的配置 </summary>
        private ParamEpcReadTid readTid;

        /// <summary> 需要读取Userdata的配置 </summary>
        private ParamEpcReadUserdata readUserdata;

        /// <summary> 产品编号区（EPC区）参数，可选 </summary>
        private ParamGBEpcBlock epcBlock;

        /// <summary> 标签访问密码，4字节十六进制字符串 </summary>
        private String hexPassword;

        /// <summary> 超时时间    0 不设置超时间，盘点多少轮结束；  ！0 表示启用超时时间，轮询盘点一轮完成(单位毫秒) </summary>
        private uint timeout;

        /// <summary>  获取盘点使能的天线编号  /// </summary>
        public uint AntennaEnable { get => antennaEnable; set => antennaEnable = value; }

        /// <summary> 盘点模式，0单次盘点，1一直盘点  /// </summary>
        public byte InventoryMode { get => inventoryMode; set => inventoryMode = value; }

        /// <summary> 过滤条件，详见ParamEpcFilter  /// </summary>
        public ParamEpcFilter Filter { get => filter; set => filter = value; }

        /// <summary> 读取标签TID内存数据参数  /// </summary>
        public ParamEpcReadTid ReadTid { get => readTid; set => readTid = value; }

        /// <summary> 读取标签用户区内存数据参数  /// </summary>
        public ParamEpcReadUserdata ReadUserdata { get => readUserdata; set => readUserdata = value; }

        /// <summary> 产品编号区（EPC区）参数，可选  /// </summary>
        public ParamGBEpcBlock EpcBlock { get => epcBlock; set => epcBlock = value; }

        /// <summary> 标签访问密码  /// </summary>
        public string HexPassword { get => hexPassword; set => hexPassword = value; }

        /// <summary> 超时时间 单位毫秒  /// </summary>
        public uint Timeout { get => timeout; set => timeout = value; }

        /// <summary>  /// 国标盘点构造方法  /// </summary>
        public MsgBaseInventoryGJb()  : base()
        {
            msgType = new MsgType();
            // A base command, like the other inventories; the message id alone tells the module
            // which command this is.
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
            msgType.msgId = 0x60;
            // w stays 0 until pack computes the payload length.
            this.w = 0;
        }

        /// <summary>  消息打包处理  /// </summary>
        public override void pack()
        {
            // This is a scratch area of BUFFER_SIZE bytes held as bits; fields are written at
            // offSet and only the written prefix is kept at the end, so BUFFER_SIZE caps how many
            // optional parts fit.
            bool[] sendBuffBits = new bool[8 * BUFFER_SIZE];
            int offSet = 0;
            // The fixed header is a 32-bit antenna mask, then the 8-bit mode, 40 bits in all; with
            // no optional part set, the payload is 5 bytes.
            Util.ConvertIntToBitArray(antennaEnable, 32).CopyTo(sendBuffBits, offSet);
            offSet += 32;
            Util.ConvertIntToBitArray(inventoryMode, 8).CopyTo(sendBuffBits, offSet);
            offSet += 8;
            byte[] temp;
            // Optional parameters follow, each opened by a one-byte tag and written only when set;
            // only the filter gets a 16-bit byte-length prefix before its bytes, so a 6-byte
            // filter adds 8+16+48 = 72 bits.
            if (null != filter)
            {
                Util.ConvertIntToBitArray(1u, 8).CopyTo(sendBuffBits, offSet);
                offSet += 8;
                temp = filter.toBytes();
                Util.ConvertIntToBitArray((uint)temp.Length, 16).CopyTo(sendBuffBits, offSet);
                offSet += 16;
                Util.ConvertByteArrayToBitArray(temp).CopyTo(sendBuffBits, offSet);
                offSet += (8 * temp.Length);
            }
            // TID (tag 2), user data (tag 3) and EPC block (tag 9) carry no length field: their
            // toBytes output goes straight after the tag, so this message gives the receiver no
            // length for them.
            if (null != readTid)
            {
                Util.ConvertIntToBitArray(2u, 8).CopyTo(sendBuffBits, offSet);
                offSet += 8;
                temp = readTid.toBytes();
                Util.ConvertByteArrayToBitArray(temp).CopyTo(sendBuffBits, offSet);
                offSet += (8 * temp.Length);
            }
            if (null != readUserdata)
            {
                Util.ConvertIntToBitArray(3u, 8).CopyTo(sendBuffBits, offSet);
                offSet = offSet + 8;
                temp = readUserdata.toBytes();
                Util.ConvertByteArrayToBitArray(temp).CopyTo(sendBuffBits, offSet);
                offSet = offSet + (8 * temp.Length);
            }
            if (null != epcBlock)
            {
                Util.ConvertIntToBitArray(9u, 8).CopyTo(sendBuffBits, offSet);
                offSet = offSet + 8;
                temp = epcBlock.toBytes();
                Util.ConvertByteArrayToBitArray(temp).CopyTo(sendBuffBits, offSet);
                offSet = offSet + (8 * temp.Length);
            }
            // The password is tag 5 and is sent only when non-empty; its byte count after hex
            // conversion sets how many bits follow, so the expected 8 hex digits add 8+32 bits.
            if (!string.IsNullOrEmpty(hexPassword))
            {
                Util.ConvertIntToBitArray(5u, 8).CopyTo(sendBuffBits, offSet);
                offSet = offSet + 8;
                temp = Util.ConvertHexStringToByteArray(hexPassword);
                Util.ConvertByteArrayToBitArray(temp).CopyTo(sendBuffBits, offSet);
                offSet = offSet + (8 * temp.Length);
            }
            // A timeout of 0 means no timeout and omits the field; any other value goes as tag 23
            // plus 32 bits, e.g. 40-bit header + 40 = 80 bits, 10 bytes.
            if (0 != timeout)
            {
                Util.ConvertIntToBitArray(23u, 8).CopyTo(sendBuffBits, offSet);
                offSet = offSet + 8;
                Util.ConvertIntToBitArray(timeout, 32).CopyTo(sendBuffBits, offSet);
                offSet += 32;
            }

            // Every field is a whole number of bytes, so offSet is a multiple of 8 and the trimmed
            // bits convert to exactly offSet/8 bytes, which w records.
            bool[] trimmedBits = new bool[offSet];
            Array.Copy(sendBuffBits, 0, trimmedBits, 0, offSet);
            cData = Util.ConvertBitArrayToByteArray(trimmedBits);
            w = cData.Length;
        }
        /// <summary>  盘点命令应答消息解析方法  /// </summary>
        public override void ackUnpack()
        {
            // This table maps the module's status byte to text and is rebuilt on each call.
            Dictionary<byte, String> rtStatusCheck = new Dictionary<byte, String>
                {
                    {0, "RtSuccess: Command Succeeded" },
                    {1, "FailWorkRegion: Unknown Work region"},
                    {2, "FailWorkFreq: Frequency is not support"},
                    {3, "FailHoping: Hoping status not same to the hoping parameter"},
                    {4, "FailBufOver: Return buffer is overflow"},
                    {5, "FailInvalid: Command Invalid Content"}
                };
            // Only a reply of exactly one byte is read; a null or longer reply leaves RtCode and
            // RtMsg as they were, and a code outside 0–5 sets RtCode but leaves RtMsg unchanged.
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
