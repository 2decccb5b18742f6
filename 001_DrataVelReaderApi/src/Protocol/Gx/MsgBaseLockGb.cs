/*
 * Builds the request payload for locking a national-standard tag and turns the one-byte reply into
 * a status code and text. pack writes three fixed fields: a 32-bit antenna mask, an 8-bit area and
 * an 8-bit lock parameter. It then appends optional tagged fields: 0x01 for the filter with a
 * 16-bit length prefix, and 0x02 for the password with no length prefix. The properties must be
 * set before pack runs, because pack reads the fields once to fill cData and w. ackUnpack reads
 * cData after the reader replies.
 */
using DrataVel.Reader.Api.Utils;
using System;


namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 国标锁定标签，不能修改任何数据，包括访问密码
    /// </summary>
    [System.Serializable]
    public class MsgBaseLockGb : Message
    {
        private uint _antennaEnable;
        /// <summary>
        /// 天线选择
        /// </summary>
        public uint AntennaEnable
        {
            get { return _antennaEnable; }
            set { _antennaEnable = value; }
        }

        private byte _area;
        /// <summary>
        /// 电子标签存储区,低4位
        /// </summary>
        public byte Area
        {
            get { return _area; }
            set { _area = value; }
        }
        private byte _lockParam;
        /// <summary>
        /// 锁定参数
        /// </summary>
        public byte LockParam
        {
            get { return _lockParam; }
            set { _lockParam = value; }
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
        /// <summary>
        /// Marks the message as base-category id 0x52; w stays 0 until pack computes the real
        /// payload length.
        /// </summary>
        public MsgBaseLockGb()
        {
            this.msgType = new MsgType();
            this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
            this.msgType.msgId = 0x52;
            w = 0x00;
        }

        /// <summary>
        /// 打包数据
        /// </summary>
        public override void pack()
        {
            // The scratch array holds 8 * BUFFER_SIZE bits, and all fields written must fit inside
            // it, since CopyTo throws if the next block runs past the end.
            bool[] data = new bool[8 * Message.BUFFER_SIZE];
            int index = 0;
            Util.ConvertIntToBitArray(_antennaEnable, 32).CopyTo(data, index);
            index += 32;

            Util.ConvertIntToBitArray(_area, 8).CopyTo(data, index);
            index += 8;

            Util.ConvertIntToBitArray(_lockParam, 8).CopyTo(data, index);
            index += 8;

            // A filter is written as tag 0x01, then its byte length in 16 bits, then the bytes;
            // for example, a 10-byte filter adds 8 + 16 + 80 = 104 bits, or 13 bytes.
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
            // A null or empty password is skipped. Otherwise the tag 0x02 is followed directly by
            // the converted bytes with no length field, so the reader must infer the length from
            // what remains.
            if (!String.IsNullOrEmpty(_hexPassword))
            {
                Util.ConvertIntToBitArray(0x02, 8).CopyTo(data, index);
                index += 8;
                byte[] ed = Util.ConvertHexStringToByteArray(_hexPassword);
                Util.ConvertByteArrayToBitArray(ed).CopyTo(data, index);
                index += 8 * ed.Length; 
            }
            // Trims the scratch buffer to the bits written so w counts only real payload,
            // e.g. 48 bits with no options gives 6 bytes.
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
            // The table is rebuilt on every call and only turns known codes into text.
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
                {0x08, "指令执行错误"},
                {0x09, "长度错误"},
                {0x0A, "自定义参数长度错误"},
                {0x0B, "锁类型错误"},
                {0x0C, "读取锁状态错误"},
                {0x0D, "未知错误"}
            };
            // Only a reply of exactly one byte is read; any other length leaves RtCode and RtMsg
            // unchanged. A code missing from the table sets RtCode but keeps the previous RtMsg.
            if ((cData != null) && (cData.Length == 1))
            {
                RtCode = cData[0];
                if (retCodeDic.ContainsKey(RtCode))
                {
                    RtMsg = retCodeDic[cData[0]];
                }
            }
        }


    }
}
