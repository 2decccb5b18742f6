/*
 * Builds the payload for base command 0x42 and parses its reply. pack() writes the 32-bit antenna
 * mask, the match TID bytes and the lock index byte in that order, with no parameter ids. The
 * HexMatchTid setter keeps BMatchTid in step with it, and pack() reads only BMatchTid, so one of
 * the two must be set before packing. ackUnpack() reads the return code and an optional error
 * index.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class MsgBaseLock6b : Message
    {
        /// <summary>
        /// Only codes 0 and 1 have text. Any other code sets RtCode but leaves RtMsg unchanged.
        /// </summary>
        Dictionary<byte, string> m_rtCodeDictionary = new Dictionary<byte, string>
        {
            { 0,                    "操作成功" },
            { 1,                    "数据长度错误" }
        };

        private uint m_AntennaEnable;
        private string m_HexMatchTid;
        private byte[] m_BMatchTid;
        private byte m_LockIndex;
        private byte m_ErrorIndex;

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

        public string HexMatchTid
        {
            get
            {
                return m_HexMatchTid;
            }
            set
            {
                m_HexMatchTid = value;
                // A null or empty hex string keeps the previous BMatchTid, so clearing HexMatchTid
                // does not clear the bytes that pack() sends.
                if (!string.IsNullOrEmpty(m_HexMatchTid))
                {
                    m_BMatchTid = Util.ConvertHexStringToByteArray(m_HexMatchTid);
                }
            }
        }

        public byte[] BMatchTid
        {
            get
            {
                return m_BMatchTid;
            }
            set
            {
                // Setting the bytes directly does not update HexMatchTid, so the two properties
                // can disagree.
                m_BMatchTid = value;
            }
        }

        public byte LockIndex
        {
            get
            {
                return m_LockIndex;
            }
            set
            {
                m_LockIndex = value;
            }
        }

        public byte ErrorIndex
        {
            get
            {
                return m_ErrorIndex;
            }
            set
            {
                m_ErrorIndex = value;
            }
        }

        /// <summary>
        /// A base command, message id 0x42.
        /// </summary>
        public MsgBaseLock6b()
        {

            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = 0x42;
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
            // No length is written for the TID, so the payload is 4 + TID length + 1 bytes. For
            // example, an 8-byte TID gives w = 13.
            Util.ConvertByteArrayToBitArray(m_BMatchTid).CopyTo(buffer, fieldLength);
            fieldLength += m_BMatchTid.Length * 8;
            Util.ConvertIntToBitArray(m_LockIndex, 8).CopyTo(buffer, fieldLength);
            fieldLength += 8;
            bool[] curBuffer = new bool[fieldLength];
            Array.Copy(buffer, 0, curBuffer, 0, fieldLength);
            cData = Util.ConvertBitArrayToByteArray(curBuffer);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            // Any non-empty reply is accepted. Byte 0 is the return code, and the bytes after it
            // are read as id/value pairs.
            if (null != cData && 0 != cData.Length)
            {
                this.RtCode = cData[0];
                if (m_rtCodeDictionary.ContainsKey(this.RtCode))
                {
                    this.RtMsg = m_rtCodeDictionary[this.RtCode];
                }
                // For example, the reply {0x00, 0x01, 0x03} sets RtCode 0, then id 1 sets
                // ErrorIndex to 3. curIndex reaches 3 and the loop ends. If id 1 appears more than
                // once, the last value wins.
                int curIndex = 1;
                while (curIndex < cData.Length)
                {
                    byte tempParamName = cData[curIndex];
                    // Any unknown id, or id 1 with no value byte after it, stops parsing, since the
                    // length of its value is not known.
                    if (1 == tempParamName && curIndex + 1 < cData.Length)
                    {
                        curIndex++;
                        this.ErrorIndex = cData[curIndex];
                        curIndex++;

                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }
}
