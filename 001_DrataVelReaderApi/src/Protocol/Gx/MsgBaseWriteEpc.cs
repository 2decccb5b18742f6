/*
 * Builds the body of base-type message 0x11. The body carries an antenna mask, a bank number, a
 * start address and optional write data, followed by optional tagged fields for a filter, a
 * password, a block value, a carrier flag, a password type and a second filter. It also maps the
 * first reply byte to a result code and text. Properties only store values, except HexWriteData,
 * which also refreshes the byte data. pack reads all fields at call time to fill cData and w, and
 * ackUnpack reads cData after the reply has been placed there.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 6C tag EPC write
    /// </summary>
    [Serializable()]
    public class MsgBaseWriteEpc : Message
    {
        /// <summary>
        /// Antenna array
        /// </summary>
        uint m_ulAntennaEnable;
        /// <summary>
        /// Bank area choice
        /// <para>0x00,0x01 etc. reserved area</para>
        /// <para>0x02 EPC area</para>
        /// <para>0x03 TID area</para>
        /// <para>0x04 user area</para>
        /// </summary>
        byte m_ibArea;
        /// <summary>
        /// Start address
        /// </summary>
        ushort m_iAddr;
        /// <summary>
        /// Hex write data
        /// </summary>
        string m_strHexWriteData;
        /// <summary>
        /// Write data
        /// </summary>
        byte[] m_cbData;
        /// <summary>
        /// Filter
        /// </summary>
        ParamEpcFilter m_parEPCFilter;
        /// <summary>
        /// Hex password
        /// </summary>
        string m_strPassWord;
        /// <summary>
        /// Bitmap write block flag
        /// </summary>
        byte m_cbFirstBlock;
        /// <summary>
        /// Carrier holding flag
        /// <para>0x01 keep carrier (default)</para>
        /// <para>0x00 don't keep carrier</para>
        /// </summary>
        byte m_cbKeep;
        /// <summary>
        /// Password type
        /// <para>0x00 normal password (default)</para>
        /// <para>0x01 super password</para>
        /// </summary>
        byte m_cbActionFlag;

        /// <summary>
        /// Filter, see ParamEpcFilter
        /// </summary>
        ParamEpcFilterPre m_parepcfilterpre;

        /// <summary>
        /// Antenna array
        /// </summary>
        public uint AntennaEnable
        {
            get { return m_ulAntennaEnable; }
            set { m_ulAntennaEnable = value; }
        }

        /// <summary>
        /// Bank area choice
        /// <para>0x00,0x01 etc. reserved area</para>
        /// <para>0x02 EPC area</para>
        /// <para>0x03 TID area</para>
        /// <para>0x04 user area</para>
        /// </summary>
        public byte Area
        {
            get { return m_ibArea; }
            set { m_ibArea = value; }
        }

        /// <summary>
        /// Start address
        /// </summary>
        public ushort Start
        {
            get { return m_iAddr; }
            set { m_iAddr = value; }
        }

        /// <summary>
        /// Hex write data
        /// </summary>
        public string HexWriteData
        {
            get { return m_strHexWriteData; }
            // A null or empty string updates HexWriteData but leaves BwriteData as it was, so the
            // two can disagree; a non-empty string replaces BwriteData.
            set
            {
                m_strHexWriteData = value;
                if (!string.IsNullOrEmpty(m_strHexWriteData))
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
        /// Filter, see ParamEpcFilter
        /// </summary>
        public ParamEpcFilter Filter
        {
            get { return m_parEPCFilter; }
            set { m_parEPCFilter = value; }
        }

        /// <summary>
        /// Hex password
        /// </summary>
        public string HexPassword
        {
            get { return m_strPassWord; }
            // The password is kept as text and is turned into bytes only when pack runs.
            set
            {
                m_strPassWord = value;
            }
        }

        /// <summary>
        /// Bitmap write block flag
        /// </summary>
        public byte Block
        {
            get { return m_cbFirstBlock; }
            set { m_cbFirstBlock = value; }
        }

        /// <summary>
        /// Carrier holding flag
        /// <para>0x01 keep carrier (default)</para>
        /// <para>0x00 don't keep carrier</para>
        /// </summary>
        public byte KeepCarrier
        {
            get { return m_cbKeep; }
            set { m_cbKeep = value; }
        }

        /// <summary>
        /// Password type
        /// <para>0x00 normal password (default)</para>
        /// <para>0x01 super password</para>
        /// </summary>
        public byte AuthType
        {
            get { return m_cbActionFlag; }
            set { m_cbActionFlag = value; }
        }

        /// <summary>
        /// Filter, see ParamEpcFilter
        /// </summary>
        public ParamEpcFilterPre FilterPre
        {
            get { return m_parepcfilterpre; }
            set { m_parepcfilterpre = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsgBaseWriteEpc()
        {
            // 0xFF means "not set" for KeepCarrier and AuthType: pack leaves the tagged field out
            // while the value is 0xFF, so 0xFF itself cannot be sent.
            m_cbKeep = 0xFF;
            m_cbActionFlag = 0xFF;
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = 0x11;
                this.w = 0x00;
            }
            catch { }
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
            // Fixed header of 7 bytes: a 4-byte antenna mask, a 1-byte bank and a 2-byte start
            // address.
            Util.ConvertIntToBitArray(m_ulAntennaEnable, 8 * 4).CopyTo(cbTemp, startIndex);
            startIndex += 8 * 4;
            Util.ConvertIntToBitArray(m_ibArea, 8).CopyTo(cbTemp, startIndex);
            startIndex += 8;
            Util.ConvertIntToBitArray(m_iAddr, 8 * 2).CopyTo(cbTemp, startIndex);
            startIndex += 8 * 2;
            if (null != m_cbData && 0 < m_cbData.Length)
            {
                // The 2-byte length counts bytes of data, not bits; e.g. HexWriteData "AABBCCDD"
                // adds 2 + 4 bytes after the header. Without data, this block and its length are
                // left out.
                Util.ConvertIntToBitArray((uint)m_cbData.Length, 8 * 2).CopyTo(cbTemp, startIndex);
                startIndex += 8 * 2;
                Util.ConvertByteArrayToBitArray(m_cbData).CopyTo(cbTemp, startIndex);
                startIndex += m_cbData.Length * 8;
            }
            // bTmpData is reused as scratch for each variable-length field below.
            byte[] bTmpData;
            //filter area
            if (null != m_parEPCFilter)
            {
                // Tag 0x01, then a 2-byte length of the filter's toBytes output, then those bytes.
                Util.ConvertIntToBitArray(0x01, 8).CopyTo(cbTemp, startIndex);
                startIndex += 8;
                bTmpData = m_parEPCFilter.toBytes();
                Util.ConvertIntToBitArray((uint)bTmpData.Length, 8 * 2).CopyTo(cbTemp, startIndex);
                startIndex += 8 * 2;
                Util.ConvertByteArrayToBitArray(bTmpData).CopyTo(cbTemp, startIndex);
                startIndex += 8 * bTmpData.Length;
            }
            if (!string.IsNullOrEmpty(m_strPassWord))
            {
                // Tag 0x02 is followed by the password bytes with no length prefix, so their size
                // comes from the hex string; e.g. "11223344" gives 4 bytes.
                Util.ConvertIntToBitArray(0x02, 8).CopyTo(cbTemp, startIndex);
                startIndex += 8;
                bTmpData = Util.ConvertHexStringToByteArray(m_strPassWord);
                Util.ConvertByteArrayToBitArray(bTmpData).CopyTo(cbTemp, startIndex);
                startIndex += 8 * bTmpData.Length;
            }
            // Block 0 is treated as unset and omitted; any other value goes out under tag 0x03.
            if (0x00 != m_cbFirstBlock)
            {
                Util.ConvertIntToBitArray(0x03, 8).CopyTo(cbTemp, startIndex);
                startIndex += 8;
                Util.ConvertIntToBitArray(m_cbFirstBlock, 8).CopyTo(cbTemp, startIndex);
                startIndex += 8;
            }
            // KeepCarrier goes out under tag 0x04 once it is set to any value other than 0xFF,
            // including 0x00.
            if (0xFF != m_cbKeep)
            {
                Util.ConvertIntToBitArray(0x04, 8).CopyTo(cbTemp, startIndex);
                startIndex += 8;
                Util.ConvertIntToBitArray(m_cbKeep, 8).CopyTo(cbTemp, startIndex);
                startIndex += 8;
            }
            // Tag 0x06 carries AuthType; no field is written under tag 0x05 by this method.
            if (0xFF != m_cbActionFlag)
            {
                Util.ConvertIntToBitArray(0x06, 8).CopyTo(cbTemp, startIndex);
                startIndex += 8;
                Util.ConvertIntToBitArray(m_cbActionFlag, 8).CopyTo(cbTemp, startIndex);
                startIndex += 8;
            }

            //filter area pre
            if (null != FilterPre)
            {
                // Tag 0x07 mirrors the first filter: the tag, a 2-byte length of
                // FilterPre.toBytes(), then the bytes. Tagged fields always come in the order
                // 0x01, 0x02, 0x03, 0x04, 0x06, 0x07, each only when set.
                Util.ConvertIntToBitArray(0x07, 8).CopyTo(cbTemp, startIndex);
                startIndex += 8;
                bTmpData = m_parepcfilterpre.toBytes();
                Util.ConvertIntToBitArray((uint)bTmpData.Length, 8 * 2).CopyTo(cbTemp, startIndex);
                startIndex += 8 * 2;
                Util.ConvertByteArrayToBitArray(bTmpData).CopyTo(cbTemp, startIndex);
                startIndex += 8 * bTmpData.Length;
            }

            // Worked total: with antenna 1, bank 2, start 2, data "AABBCCDD" and password
            // "11223344", the body is 7 + 6 + 1 + 4 = 18 bytes, so w is 18. A filter adds 3 bytes
            // plus its own length.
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

            // Codes 0x00 to 0x0B each map to a message text; other codes leave RtMsg unchanged.
            Dictionary<byte, string> dicRt = new Dictionary<byte, string>()
            {
                {0x00,StringTable.Get<string>(3110)},
                {0x01,StringTable.Get<string>(3502)},
                {0x02,StringTable.Get<string>(3548)},
                {0x03,StringTable.Get<string>(4832)},
                {0x04,StringTable.Get<string>(4126)},
                {0x05,StringTable.Get<string>(4162)},
                {0x06,StringTable.Get<string>(4444)},
                {0x07,StringTable.Get<string>(4486)},
                {0x08,StringTable.Get<string>(4200)},
                {0x09,StringTable.Get<string>(3334)},
                {0x0A,StringTable.Get<string>(4326)},
                {0x0B,StringTable.Get<string>(4364)},
            };
            // Only cData[0] is read, so any further reply bytes are ignored; a null or empty reply
            // changes nothing.
            if (null != cData && 0 < cData.Length)
            {
                RtCode = cData[0];
                if (dicRt.ContainsKey(RtCode))
                    RtMsg = dicRt[RtCode];
            }
        }
    }
}
