using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 6B tag write message
    /// </summary>
    [Serializable()]
    public class MsgBaseWrite6b : Message
    {
        /// <summary>
        /// Antenna array
        /// </summary>
        uint m_ulAntennaEnable;
        /// <summary>
        /// Hex TID for inventory
        /// </summary>
        string m_strHexTid;
        /// <summary>
        /// TID for inventory
        /// </summary>
        byte[] m_cbTid;
        /// <summary>
        /// Start address
        /// </summary>
        byte m_ibAddr;
        /// <summary>
        /// Hex write data
        /// </summary>
        string m_strHexWriteData;
        /// <summary>
        /// Write data
        /// </summary>
        byte[] m_cbData;
        /// <summary>
        /// Error position
        /// </summary>
        byte m_ibError;

        /// <summary>
        /// Antenna array
        /// </summary>
        public uint AntennaEnable
        {
            get { return m_ulAntennaEnable; }
            set { m_ulAntennaEnable = value; }
        }

        /// <summary>
        /// Hex TID for inventory
        /// </summary>
        public string HexMatchTid
        {
            get { return m_strHexTid; }
            // An unparsable hex string throws.
            set
            {
                m_strHexTid = value;
                // Setting null or empty keeps the old byte TID, so clearing the hex text does
                // not clear the match data.
                if (!string.IsNullOrEmpty(m_strHexTid))
                {
                    m_cbTid = Util.ConvertHexStringToByteArray(m_strHexTid);
                }
            }
        }

        /// <summary>
        /// TID for inventory
        /// </summary>
        public byte[] BMatchTid
        {
            get { return m_cbTid; }
            set { m_cbTid = value; }
        }

        /// <summary>
        /// Start address
        /// </summary>
        public byte Start
        {
            get { return m_ibAddr; }
            set { m_ibAddr = value; }
        }

        /// <summary>
        /// Hex write data
        /// </summary>
        public string HexWriteData
        {
            get { return m_strHexWriteData; }
            // As with the TID, parse failures throw and empty strings leave the earlier byte data
            // in place.
            set
            {
                m_strHexWriteData = value;
                if (!string.IsNullOrEmpty(HexWriteData))
                {
                    m_cbData = Util.ConvertHexStringToByteArray(m_strHexWriteData);
                }
            }
        }

        /// <summary>
        /// Write data
        /// </summary>
        public byte[] BwriteData
        {
            get { return m_cbData; }
            set { m_cbData = value; }
        }

        /// <summary>
        /// Error position
        /// </summary>
        public byte ErrorIndex
        {
            get { return m_ibError; }
            set { m_ibError = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsgBaseWrite6b()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = 0x41;
                this.w = 0x00;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Pack method
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void pack()
        {
            //Pack data
            bool[] cbTemp = new bool[8 * Message.BUFFER_SIZE];
            int startIndex = 0;
            Util.ConvertIntToBitArray(m_ulAntennaEnable, 8 * 4).CopyTo(cbTemp, startIndex);
            startIndex += 8 * 4;
            // The TID is written with no length prefix, so its length must be what the reader
            // expects; a null TID throws here.
            Util.ConvertByteArrayToBitArray(m_cbTid).CopyTo(cbTemp, startIndex);
            // The TID takes 8 bits per byte; an 8-byte TID moves the offset from 32 to 96 bits.
            startIndex += 8 * m_cbTid.Length;
            Util.ConvertIntToBitArray(m_ibAddr, 8).CopyTo(cbTemp, startIndex);
            startIndex += 8;
            // Write data is optional; when present it carries a two-byte length, then the bytes.
            if (null != m_cbData && 0 < m_cbData.Length)
            {
                // The length field is two bytes, so lengths over 65535 would not fit.
                Util.ConvertIntToBitArray((uint)m_cbData.Length, 8 * 2).CopyTo(cbTemp, startIndex);
                startIndex += 8 * 2;
                Util.ConvertByteArrayToBitArray(m_cbData).CopyTo(cbTemp, startIndex);
                startIndex += m_cbData.Length * 8;
            }
            bool[] m_bTemp = new bool[startIndex];
            Array.Copy(cbTemp, 0, m_bTemp, 0, startIndex);
            base.cData = Util.ConvertBitArrayToByteArray(m_bTemp);
            this.w = base.cData.Length;
        }

        /// <summary>
        /// Unpack method
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ackUnpack()
        {
            Dictionary<byte, string> dicRt = new Dictionary<byte, string>()
            {
                {0x00,StringTable.Get<string>(3110)},
                {0x01,StringTable.Get<string>(3502)},
                {0x02,StringTable.Get<string>(4832)},
                {0x03,StringTable.Get<string>(3334)},
            };
            // The first byte is the result code; an empty or null reply changes nothing.
            if (null != cData && 0 < cData.Length)
            {
                RtCode = cData[0];
                if (dicRt.ContainsKey(RtCode))
                    RtMsg = dicRt[RtCode];

                // The rest of the reply is read as 0x01-tagged pairs; each pair's second byte
                // becomes ErrorIndex, so the last pair wins.
                int i = 1;
                while (i < cData.Length)
                {
                    // An unknown tag or a tag with no following byte stops parsing, and the rest
                    // is ignored.
                    if (0x01 == cData[i] && i + 1 < cData.Length)
                    {
                        i++;
                        m_ibError = cData[i];
                        i++;
                    }
                    else
                        break;
                }
            }
        }
    }
}
