/*
 * Packs a Monza QT request that either reads or sets a tag's QT setting, and parses the reply,
 * including a returned QT value. pack writes a 32-bit antenna mask and an 8-bit option type. It
 * then appends optional tagged fields: 0x01 for a length-prefixed filter, 0x02 for the password
 * bytes, and 0x03 for a 16-bit QT parameter. The value 0xFFFF marks QtParam as unset, and the
 * constructor uses it as the default, so a plain read request omits the 0x03 field. ackUnpack
 * stores the first reply byte as the return code, then scans the tagged fields that follow and
 * writes any 0x01 value back into QtParam on the same object.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Collections.Generic;


namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Monza标签读写器专用指令，设置和读取标签的QT性能
    /// </summary>
    public class MsgBaseMonzaQT : Message
    {
        private uint _antennaEnable;
        /// <summary>
        /// 天线使能
        /// </summary>
        public uint AntennaEnable
        {
            get { return _antennaEnable; }
            set { _antennaEnable = value; }
        }
        private byte _optionType;
        /// <summary>
        /// 读取 ／设置 标签 QT功能 0：读取标签 QT 功能设置；1：设置标签 QT 功能
        /// </summary>
        public byte OptionType
        {
            get { return _optionType; }
            set { _optionType = value; }
        }
        private ParamEpcFilter _filter;
        /// <summary>
        /// 过滤的条件,0x01,值是ParamEpcFilter
        /// </summary>
        public ParamEpcFilter Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        private string _hexPassword;
        /// <summary>
        /// 访问密码,0x02，字符串类型
        /// </summary>
        public string HexPassword
        {
            get { return _hexPassword; }
            set { _hexPassword = value; }
        }
        private ushort _qtParam;
        /// <summary>
        /// 自定义参数0x03
        /// </summary>
        public ushort QtParam
        {
            get { return _qtParam; }
            set { _qtParam = value; }
        }
        public MsgBaseMonzaQT()
        {
            // Sets QtParam to the "not given" sentinel that pack checks before writing field 0x03.
            _qtParam = 0xFFFF;
            this.msgType = new MsgType();
            this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
            this.msgType.msgId = 0x14;
            w = 0x00;
        }

        /// <summary>
        /// 打包数据
        /// </summary>
        public override void pack()
        {
            // The fields written must fit in the 8 * BUFFER_SIZE-bit scratch array, or CopyTo
            // throws.
            bool[] data = new bool[8 * Message.BUFFER_SIZE];
            int index = 0;

            Util.ConvertIntToBitArray(_antennaEnable, 32).CopyTo(data, index);
            index += 32;

            Util.ConvertIntToBitArray(_optionType, 8).CopyTo(data, index);
            index += 8;

            if (_filter != null)
            {
                Util.ConvertIntToBitArray(0x01, 8).CopyTo(data, index);
                index += 8;
                byte[] ed = _filter.toBytes();
                Util.ConvertIntToBitArray((uint)ed.Length, 16).CopyTo(data, index);
                index += 16;
                Util.ConvertByteArrayToBitArray(ed).CopyTo(data, index);
                index += 8 * ed.Length;
            }

            if (!String.IsNullOrEmpty(_hexPassword))
            {
                Util.ConvertIntToBitArray(0x02, 8).CopyTo(data, index);
                index += 8;
                byte[] ed = Util.ConvertHexStringToByteArray(_hexPassword);
                Util.ConvertByteArrayToBitArray(ed).CopyTo(data, index);
                index += 8 * ed.Length;
            }
            // Because 0xFFFF means unset, that exact value can never be sent as a QT parameter
            // through this message.
            if (0xFFFF != _qtParam)
            {
                Util.ConvertIntToBitArray(0x03, 8).CopyTo(data, index);
                index += 8;
                Util.ConvertIntToBitArray(_qtParam, 16).CopyTo(data, index);
                index += 16;
            }
            bool[] dataNoFree = new bool[index];
            Array.Copy(data, 0, dataNoFree, 0, index);

            cData = Util.ConvertBitArrayToByteArray(dataNoFree);
            w = cData.Length;

        }
        /// <summary>
        /// 解包，成功控制在这里解来的；如果是参数返回，要在这里解成功，否则解不出来
        /// </summary>
        public override void ackUnpack()
        {
            // Any exception while parsing is swallowed, so the fields keep whatever values were
            // assigned before the failure.
            try
            {
                System.Collections.Generic.Dictionary<byte, string> retCodeDic = new System.Collections.Generic.Dictionary<byte, string>()
            {
                {0x00, "执行成功"},
                {0x01, "不支持该命令"},
                {0x02, "CRC 错误"},
                {0x03, "Flash 损坏"},
                {0x04, "没有电子标签可操作"},
                {0x05, "访问密码错误"},
                {0x06, "自定义参数错误"},
                {0x07, "标签或目标区数据不能被锁"},
                {0x08, "锁定错误：标签无效"},
                {0x09, "长度错误"}
            };
                if (cData != null)
                {
                    // A reply of one byte or more sets the code here, unlike the one-byte-only
                    // check in the other messages.
                    if (cData.Length >= 1)
                    {
                        RtCode = cData[0];
                        if (retCodeDic.ContainsKey(RtCode))
                        {
                            RtMsg = retCodeDic[cData[0]];
                        }
                    }
                    // Replies of 2 or 3 bytes carry only the code. From 4 bytes on, scanning
                    // starts at bit 8, past the code byte. For example, the reply [code, 0x01, b2,
                    // b3] reads tag 0x01 at bits 8–15 and QtParam from bits 16–31; the index then
                    // reaches 32 and the loop ends.
                    if (cData.Length >= 4)
                    {
                        int index = 8;
                        BitArray bits = Util.ConvertByteArrayToBitArray(cData);
                        byte tmpType;
                        while (index < cData.Length * 8)
                        {
                            // CalculateVal advances index by the width it reads, which is what
                            // moves the loop forward.
                            tmpType = (byte)Util.CalculateVal(ref bits, ref index, 8);
                            // Any other tag consumes only its own 8 bits, so the next byte is then
                            // read as a tag.
                            if (0x01 == tmpType)
                            {
                                QtParam = (ushort)Util.CalculateVal(ref bits, ref index, 16);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
