/*
 * Builds the payload for base command 0x50 and reads its one-byte reply. Callers set the public
 * properties, and pack() serializes them bit by bit into cData, then sets w to the byte length.
 * The antenna mask and inventory mode are always written. Each optional parameter is written only
 * when set, as a one-byte id followed by its value, in the fixed order 1, 2, 3, 9, 5, 6, 23.
 * ackUnpack() turns a reply into RtCode and, for a known code, RtMsg.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class MsgBaseInventoryGb : Message
    {
        /// <summary>
        /// Maps reply codes 0 to 5 to the text stored in RtMsg. A code outside this table sets
        /// RtCode but leaves RtMsg as it was.
        /// </summary>
        Dictionary<byte, string> m_rtCodeDictionary = new Dictionary<byte, string>
        {
            { 0,                    "操作成功" },
            { 1,                    "数据长度错误" },
            { 2,                    "参数错误" },
            { 3,                    "数据错误" },
            { 4,                    "盘存到标签" },
            { 5,                    "盘存超时" }
        };

        private uint m_AntennaEnable;
        private byte m_InventoryMode;
        private ParamEpcFilter m_Filter;
        private ParamEpcReadTid m_ReadTid;
        private ParamGbReadUserdata m_ReadUserdata;
        private ParamGBEpcBlock m_EpcBlock;
        private String m_HexPassword;
        /// <summary>
        /// 0xFF marks the auth type as not set, and pack() skips id 6 while it holds that value. So
        /// 0xFF itself can never be sent as an auth type.
        /// </summary>
        private byte m_AuthType = 0xFF;//6C鉴权类型默认0xFF
        /// <summary>
        /// Zero marks the timeout as not set, and pack() writes id 23 only for a non-zero timeout.
        /// </summary>
        private uint m_Timeout;

        public uint AntennaEnable
        {
            get
            {
                return m_AntennaEnable;
            }
            set
            {
                m_AntennaEnable = value;
            }
        }

        public byte InventoryMode
        {
            get
            {
                return m_InventoryMode;
            }
            set
            {
                m_InventoryMode = value;
            }
        }

        public ParamEpcFilter Filter
        {
            get
            {
                return m_Filter;
            }
            set
            {
                m_Filter = value;
            }
        }

        public ParamEpcReadTid ReadTid
        {
            get
            {
                return m_ReadTid;
            }
            set
            {
                m_ReadTid = value;
            }
        }

        public ParamGbReadUserdata ReadUserdata
        {
            get
            {
                return m_ReadUserdata;
            }
            set
            {
                m_ReadUserdata = value;
            }
        }

        public ParamGBEpcBlock EpcBlock
        {
            get
            {
                return m_EpcBlock;
            }
            set
            {
                m_EpcBlock = value;
            }
        }

        public String HexPassword
        {
            get
            {
                return m_HexPassword;
            }
            set
            {
                m_HexPassword = value;
            }
        }

        public byte AuthType
        {
            get
            {
                return m_AuthType;
            }
            set
            {
                m_AuthType = value;
            }
        }

        public uint Timeout
        {
            get
            {
                return m_Timeout;
            }
            set
            {
                m_Timeout = value;
            }
        }


        /// <summary>
        /// A base command, message id 0x50.
        /// </summary>
        public MsgBaseInventoryGb()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = 0x50;
                // The payload length stays zero until pack() fills cData and sets it.
                w = 0;
            }
            catch { }

        }

        public override void pack()
        {
            // The scratch buffer holds BUFFER_SIZE bytes as bits. fieldLength counts the bits
            // written so far and serves as both the next write offset and the final length.
            bool[] buffer = new bool[BUFFER_SIZE * 8];
            int fieldLength = 0;
            // The fixed head is the 32-bit antenna mask followed by the 8-bit inventory mode, 5
            // bytes in all.
            Util.ConvertIntToBitArray(m_AntennaEnable, 32).CopyTo(buffer, fieldLength);
            fieldLength += 32;
            Util.ConvertIntToBitArray(m_InventoryMode, 8).CopyTo(buffer, fieldLength);
            fieldLength += 8;
            // The filter is the only optional parameter here with a 16-bit length before its data.
            // For example, a 4-byte filter adds 8 + 16 + 32 = 56 bits.
            if (null != m_Filter)
            {
                Util.ConvertIntToBitArray(1u, 8).CopyTo(buffer, fieldLength);
                fieldLength += 8;
                byte[] filterData = m_Filter.toBytes();
                Util.ConvertIntToBitArray((uint)filterData.Length, 16).CopyTo(buffer, fieldLength);
                fieldLength += 16;
                Util.ConvertByteArrayToBitArray(filterData).CopyTo(buffer, fieldLength);
                fieldLength += filterData.Length * 8;
            }
            if (null != m_ReadTid)
            {
                // The TID, user-data and EPC-block parameters (ids 2, 3 and 9) have no length
                // field, so their toBytes() output is appended as it stands.
                Util.ConvertIntToBitArray(2u, 8).CopyTo(buffer, fieldLength);
                fieldLength += 8;
                byte[] readTIDData = m_ReadTid.toBytes();
                Util.ConvertByteArrayToBitArray(readTIDData).CopyTo(buffer, fieldLength);
                fieldLength += readTIDData.Length * 8;
            }
            if (null != m_ReadUserdata)
            {
                Util.ConvertIntToBitArray(3u, 8).CopyTo(buffer, fieldLength);
                fieldLength += 8;
                byte[] readUserdata = m_ReadUserdata.toBytes();
                Util.ConvertByteArrayToBitArray(readUserdata).CopyTo(buffer, fieldLength);
                fieldLength += readUserdata.Length * 8;
            }
            if (null != m_EpcBlock)
            {
                Util.ConvertIntToBitArray(9u, 8).CopyTo(buffer, fieldLength);
                fieldLength += 8;
                byte[] readEpcGB = m_EpcBlock.toBytes();
                Util.ConvertByteArrayToBitArray(readEpcGB).CopyTo(buffer, fieldLength);
                fieldLength += readEpcGB.Length * 8;
            }
            // A null or empty password is skipped. Otherwise the hex text is converted to bytes
            // and appended after id 5, with no length field.
            if (!String.IsNullOrEmpty(m_HexPassword))
            {
                Util.ConvertIntToBitArray(5u, 8).CopyTo(buffer, fieldLength);
                fieldLength += 8;
                byte[] passwordData = Util.ConvertHexStringToByteArray(m_HexPassword);
                Util.ConvertByteArrayToBitArray(passwordData).CopyTo(buffer, fieldLength);
                fieldLength += passwordData.Length * 8;
            }
            if (0xFF != m_AuthType)
            {
                // The auth type goes out as id 6 plus one value byte, 2 bytes in all.
                Util.ConvertIntToBitArray(6u, 8).CopyTo(buffer, fieldLength);
                fieldLength += 8;
                Util.ConvertIntToBitArray(m_AuthType, 8).CopyTo(buffer, fieldLength);
                fieldLength += 8;
            }
            if (0 != m_Timeout)
            {
                // The timeout goes out as id 23 plus a 32-bit value, 5 bytes in all.
                Util.ConvertIntToBitArray(23u, 8).CopyTo(buffer, fieldLength);
                fieldLength += 8;
                Util.ConvertIntToBitArray(m_Timeout, 32).CopyTo(buffer, fieldLength);
                fieldLength += 32;
            }

            // Every field is a whole number of bytes, so fieldLength is a multiple of 8 and w ends
            // up as fieldLength / 8. For example, with no optional parameters set, 40 bits give w
            // = 5. Adding a timeout makes it 80 bits and w = 10.
            bool[] curBuffer = new bool[fieldLength];
            Array.Copy(buffer, 0, curBuffer, 0, fieldLength);
            cData = Util.ConvertBitArrayToByteArray(curBuffer);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            // Only a reply of exactly one byte is parsed. An empty or longer reply leaves RtCode
            // and RtMsg unchanged.
            if (null != cData && cData.Length == 1)
            {
                this.RtCode = cData[0];
                if (m_rtCodeDictionary.ContainsKey(this.RtCode))
                {
                    this.RtMsg = m_rtCodeDictionary[this.RtCode];
                }
            }
        }
    }
}
