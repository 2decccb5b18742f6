/*
 * Builds the body of base-type message 26 from an antenna mask, an operation type and two 16-bit
 * parameters, adding a 16-bit write value when the type is 0x01. It parses the reader's reply into
 * a result code and, for four-byte replies, a 16-bit read value. Callers set the properties and
 * call pack to fill cData and w. After the reply arrives they call ackUnpack, which fills RtCode,
 * RtMsg and ReadData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Message type 26
    /// </summary>
    [Serializable()]
    public class MsgBaseSuperRW : Message
    {
        /// <summary>
        /// Antenna array
        /// </summary>
        uint m_ulAntennaEnable;
        /// <summary>
        /// Sync operation type
        /// </summary>
        byte m_SetBorrow;
        /// <summary>
        /// First operation parameter
        /// </summary>
        ushort m_iBorrow;
        /// <summary>
        /// Second operation parameter
        /// </summary>
        ushort m_AddrBorrow;
        /// <summary>
        /// Write data
        /// </summary>
        ushort m_WBorrow;
        /// <summary>
        /// Read data
        /// </summary>
        ushort m_RBorrow;

        /// <summary>
        /// Antenna array
        /// </summary>
        public uint AntennaEnable
        {
            get { return m_ulAntennaEnable; }
            set { m_ulAntennaEnable = value; }
        }

        /// <summary>
        /// Sync operation type
        /// </summary>
        public byte RwType
        {
            get { return m_SetBorrow; }
            set { m_SetBorrow = value; }
        }

        /// <summary>
        /// First operation parameter
        /// </summary>
        public ushort Start
        {
            get { return m_iBorrow; }
            set { m_iBorrow = value; }
        }

        /// <summary>
        /// Second operation parameter
        /// </summary>
        public ushort Auth
        {
            get { return m_AddrBorrow; }
            set { m_AddrBorrow = value; }
        }

        /// <summary>
        /// Write data
        /// </summary>
        public ushort WriteData
        {
            get { return m_WBorrow; }
            set { m_WBorrow = value; }
        }

        /// <summary>
        /// Read data
        /// </summary>
        public ushort ReadData
        {
            // ReadData is never packed; only ackUnpack fills it, and only from a four-byte reply.
            get { return m_RBorrow; }
            set { m_RBorrow = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsgBaseSuperRW()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = 26;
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
            // Fixed part: 4 bytes of antenna mask, 1 byte RwType, 2 bytes Start and 2 bytes Auth,
            // so every body is at least 9 bytes.
            Util.ConvertIntToBitArray(m_ulAntennaEnable, 8 * 4).CopyTo(cbTemp, startIndex);
            startIndex += 8 * 4;
            Util.ConvertIntToBitArray(m_SetBorrow, 8).CopyTo(cbTemp, startIndex);
            startIndex += 8;
            Util.ConvertIntToBitArray(m_iBorrow, 8 * 2).CopyTo(cbTemp, startIndex);
            startIndex += 8 * 2;
            Util.ConvertIntToBitArray(m_AddrBorrow, 8 * 2).CopyTo(cbTemp, startIndex);
            startIndex += 8 * 2;
            // Only RwType 0x01 adds a 0x01 byte and the 2-byte WriteData, making 12 bytes. For any
            // other type WriteData is ignored and the body stays at 9 bytes.
            if (0x01 == m_SetBorrow)
            {
                Util.ConvertIntToBitArray(0x01, 8).CopyTo(cbTemp, startIndex);
                startIndex += 8;
                Util.ConvertIntToBitArray(m_WBorrow, 8 * 2).CopyTo(cbTemp, startIndex);
                startIndex += 8 * 2;
            }
            // Copying just startIndex bits keeps unused buffer space out of cData; w then takes
            // its byte count, 9 or 12.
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
                {0x02,StringTable.Get<string>(3334)},
            };
            // Any non-empty reply sets RtCode from its first byte; an unmapped code leaves RtMsg
            // as it was.
            if (null != cData && 0 < cData.Length)
            {
                RtCode = cData[0];
                if (dicRt.ContainsKey(RtCode))
                    RtMsg = dicRt[RtCode];

                // Replies of any other length leave ReadData at its previous value.
                if (4 == cData.Length)
                {
                    BitArray bitArr = Util.ConvertByteArrayToBitArray(cData);
                    // Reading starts after the result byte. The 8-bit read is discarded but
                    // advances startIndex through ref, so the following 16-bit read takes bytes 2
                    // and 3; for a reply 00 xx 12 34, ReadData is built from 0x12 and 0x34.
                    int startIndex = 8;
                    Util.CalculateVal(ref bitArr, ref startIndex, 8);
                    m_RBorrow = (ushort)Util.CalculateVal(ref bitArr, ref startIndex, 8 * 2);
                }
            }
        }
    }
}
