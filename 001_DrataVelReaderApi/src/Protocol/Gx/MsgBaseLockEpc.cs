/*
 * Builds the payload for base command 0x12 and parses its reply. The fixed head is the 32-bit
 * antenna mask, then Area and Mode, one byte each. Optional parameters follow as an id plus a
 * value, each only when set: filter (1, with a length field), password (2), IsU9 (3), and lock
 * mask with action (4). The values 0xFF and 0xFFFF mean not set, both in the field initializers
 * and in the constructor. ackUnpack() reads the return code, plus a 16-bit MutiLockResult when the
 * reply is long enough.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class MsgBaseLockEpc : Message
    {
        /// <summary>
        /// Codes 0 to 11 map to the text stored in RtMsg. Other codes set RtCode but leave RtMsg
        /// unchanged.
        /// </summary>
        Dictionary<byte, string> m_rtCodeDictionary = new Dictionary<byte, string>
        {
            { 0,        "操作成功" },
            { 1,        "数据长度错误" },
            { 2,        "参数错误" },
            { 3,        "数据错误" },
            { 4,        "失败" },
            { 5,        "天线1驻波比过大" },
            { 6,        "天线2驻波比过大" },
            { 7,        "天线3驻波比过大" },
            { 8,        "天线4驻波比过大" },
            { 9,        "天线端口无标签" },
            { 10,       "锁命令异常，判断操作失败原因具体错误码见Comment域" },
            { 11,       "天线发射功率过低" }
        };

        private uint m_AntennaEnable;
        private byte m_Area;
        private byte m_Mode;
        private ParamEpcFilter m_Filter;
        private String m_HexPassword;
        /// <summary>
        /// While this holds 0xFF, pack() skips id 3.
        /// </summary>
        private byte m_IsU9 = 0xFF;
        /// <summary>
        /// Only LockAction decides whether id 4 is sent, and LockMask goes out with it. So a mask
        /// set alone is dropped, and an action set alone goes out with the mask 0xFFFF.
        /// </summary>
        private ushort m_LockAction = 0xFFFF;
        private ushort m_LockMask = 0xFFFF;
        /// <summary>
        /// Filled only by ackUnpack(). pack() never sends it.
        /// </summary>
        private ushort m_MutiLockResult;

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

        public byte Area
        {
            get
            {
                return m_Area;
            }
            set
            {
                m_Area = value;
            }
        }

        public byte Mode
        {
            get
            {
                return m_Mode;
            }
            set
            {
                m_Mode = value;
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

        public byte IsU9
        {
            get
            {
                return m_IsU9;
            }
            set
            {
                m_IsU9 = value;
            }
        }

        public ushort LockAction
        {
            get
            {
                return m_LockAction;
            }
            set
            {
                m_LockAction = value;
            }
        }

        public ushort LockMask
        {
            get
            {
                return m_LockMask;
            }
            set
            {
                m_LockMask = value;
            }
        }

        public ushort MutiLockResult
        {
            get
            {
                return m_MutiLockResult;
            }
            set
            {
                m_MutiLockResult = value;
            }
        }

        /// <summary>
        /// A base command, message id 0x12.
        /// </summary>
        public MsgBaseLockEpc()
        {

            // These repeat the field initializers, so a new instance sends neither id 3 nor id 4
            // until IsU9 or LockAction is set.
            m_IsU9 = 0xFF;
            m_LockMask = 0xFFFF;
            m_LockAction = 0xFFFF;
            try {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = 0x12;
                w = 0;
            }
            catch { }

        }

        public override void pack()
        {
            bool[] buffer = new bool[BUFFER_SIZE * 8];
            int fieldLength = 0;
            Util.ConvertIntToBitArray(m_AntennaEnable, 32).CopyTo(buffer, fieldLength);
            fieldLength += 32;
            Util.ConvertIntToBitArray(m_Area, 8).CopyTo(buffer, fieldLength);
            fieldLength += 8;
            Util.ConvertIntToBitArray(m_Mode, 8).CopyTo(buffer, fieldLength);
            fieldLength += 8;
            if (null != m_Filter)
            {
                // As in the other commands, the filter's data follows a 16-bit length field, so a
                // 4-byte filter adds 7 bytes.
                Util.ConvertIntToBitArray(1u, 8).CopyTo(buffer, fieldLength);
                fieldLength += 8;
                byte[] filterData = m_Filter.toBytes();
                Util.ConvertIntToBitArray((uint)filterData.Length, 16).CopyTo(buffer, fieldLength);
                fieldLength += 16;
                Util.ConvertByteArrayToBitArray(filterData).CopyTo(buffer, fieldLength);
                fieldLength += filterData.Length * 8;
            }
            if (!String.IsNullOrEmpty(m_HexPassword))
            {
                // The password bytes follow id 2 with no length field. A null or empty string
                // skips the parameter.
                Util.ConvertIntToBitArray(2u, 8).CopyTo(buffer, fieldLength);
                fieldLength += 8;
                byte[] passwordData = Util.ConvertHexStringToByteArray(m_HexPassword);
                Util.ConvertByteArrayToBitArray(passwordData).CopyTo(buffer, fieldLength);
                fieldLength += passwordData.Length * 8;
            }
            if (0xFF != m_IsU9)
            {
                Util.ConvertIntToBitArray(3u, 8).CopyTo(buffer, fieldLength);
                fieldLength += 8;
                Util.ConvertIntToBitArray(m_IsU9, 8).CopyTo(buffer, fieldLength);
                fieldLength += 8;
            }
            if (0xFFFF != m_LockAction)
            {
                // The mask is written before the action, so the id 4 block is always 5 bytes: id,
                // mask, action.
                Util.ConvertIntToBitArray(4u, 8).CopyTo(buffer, fieldLength);
                fieldLength += 8;
                Util.ConvertIntToBitArray(m_LockMask, 16).CopyTo(buffer, fieldLength);
                fieldLength += 16;
                Util.ConvertIntToBitArray(m_LockAction, 16).CopyTo(buffer, fieldLength);
                fieldLength += 16;
            }
            // The trimmed bit count is a whole number of bytes. For example, the fixed head alone
            // is 32 + 8 + 8 = 48 bits, giving w = 6. Adding IsU9 and a lock action gives 48 + 16 +
            // 40 = 104 bits, giving w = 13.
            bool[] curBuffer = new bool[fieldLength];
            Array.Copy(buffer, 0, curBuffer, 0, fieldLength);
            cData = Util.ConvertBitArrayToByteArray(curBuffer);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            if (null != cData)
            {
                // An empty reply returns early and leaves RtCode and RtMsg unchanged.
                if (cData.Length < 1)
                {
                    return;
                }
                this.RtCode = cData[0];
                if (m_rtCodeDictionary.ContainsKey(this.RtCode))
                {
                    this.RtMsg = m_rtCodeDictionary[this.RtCode];
                }
                // A reply of 1 or 2 bytes leaves MutiLockResult at its previous value. For longer
                // replies, offset 8 skips the code byte, so the 16 bits come from bytes 1 and 2.
                // Any bytes after those are ignored.
                if (3 <= cData.Length)
                {
                    int offset = 8;
                    BitArray byteArray = Util.ConvertByteArrayToBitArray(cData);
                    m_MutiLockResult = (ushort)Util.CalculateVal(ref byteArray, ref offset, 16);
                }
            }
        }
    }
}
