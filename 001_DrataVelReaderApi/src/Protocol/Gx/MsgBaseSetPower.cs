/*
 * Packs a byte-to-byte map, plus two optional trailing byte pairs, into the body of a base-type
 * message with id 0x01, and reads a one-byte result code from the reply. The constructor sets the
 * message type and the defaults that keep both trailing pairs out of the body. Callers fill
 * DicPower and may set IsPersistence or Flag before pack runs. pack writes cData and the length w,
 * and ackUnpack later maps cData[0] to RtCode and RtMsg.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Set power command
    /// </summary>
    public class MsgBaseSetPower : Message
    {
        /// <summary>
        /// Power values collection
        /// </summary>
        Dictionary<byte, byte> m_dicPower;

        /// <summary>
        /// Persist
        /// </summary>
        int m_iflag;

        /// <summary>
        /// Flag
        /// </summary>
        byte m_iBorrow;
        /// <summary>
        /// Power values collection
        /// </summary>
        public Dictionary<byte, byte> DicPower
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_dicPower; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_dicPower = value; }
        }
        /// <summary>
        /// Persist
        /// </summary>
        public int IsPersistence
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_iflag; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_iflag = value; }
        }
        /// <summary>
        /// Flag
        /// </summary>
        public byte Flag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_iBorrow; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_iBorrow = value; }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsgBaseSetPower()
        {
            // Default 1 keeps the persistence pair out of the body; only the value 0 makes pack
            // emit it, so any other value behaves like 1.
            m_iflag = 1;
            // 255 is the "not set" value: pack emits the Flag pair only when Flag differs from
            // 255, so 255 itself can never be sent.
            m_iBorrow = 255;
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = 0x01;
                this.w = 0x00;
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Pack command
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void pack()
        {
            // With a null or empty map nothing is packed, and cData and w keep their earlier
            // values (w is 0 after construction).
            if (null != m_dicPower && 0 < m_dicPower.Count)
            {
                //Pack data
                bool[] cbTemp = new bool[Message.BUFFER_SIZE * 8];
                int startIndex = 0;
                const int x1 = 0x00;
                const int x2 = 255;
                const int x3 = 254;
                foreach (KeyValuePair<byte, byte> kvp in m_dicPower)
                {
                    // Each entry becomes two bytes, key then value, in the map's enumeration
                    // order; e.g. {1:30, 2:25} gives 4 bytes. The bit buffer holds BUFFER_SIZE
                    // bytes, and copying past its end throws.
                    Util.ConvertIntToBitArray(kvp.Key, 8).CopyTo(cbTemp, startIndex);
                    startIndex += 8;
                    Util.ConvertIntToBitArray(kvp.Value, 8).CopyTo(cbTemp, startIndex);
                    startIndex += 8;
                }
                if (0 == m_iflag)
                {
                    // Marker byte 255 followed by the value 0; with the example map this grows the
                    // body from 4 to 6 bytes.
                    Util.ConvertIntToBitArray(x2, x1 + 8).CopyTo(cbTemp, startIndex);
                    startIndex += 8;
                    Util.ConvertIntToBitArray((uint)m_iflag, x1 + 8).CopyTo(cbTemp, startIndex);
                    startIndex += 8;
                }
                if (m_iBorrow != x2)
                {
                    // Marker byte 254 followed by Flag; setting Flag to 3 on top of the previous
                    // steps gives 8 bytes.
                    Util.ConvertIntToBitArray(x3, x1 + 8).CopyTo(cbTemp, startIndex);
                    startIndex += 8;
                    Util.ConvertIntToBitArray(m_iBorrow, x1 + 8).CopyTo(cbTemp, startIndex);
                    startIndex += 8;
                }
                // Trims the buffer to the bits actually written, so cData and w cover only the
                // packed bytes.
                bool[] m_bTemp = new bool[startIndex];
                Array.Copy(cbTemp, x1, m_bTemp, x1, startIndex);
                base.cData = Util.ConvertBitArrayToByteArray(m_bTemp);
                this.w = base.cData.Length;
            }
        }
        /// <summary>
        /// Unpack command
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ackUnpack()
        {
            Dictionary<byte, string> dicRt = new Dictionary<byte, string>()
            {
                {0x00,StringTable.Get<string>(3110)},
                {0x01,StringTable.Get<string>(3222)},
                {0x02,StringTable.Get<string>(5290)},
                {0x03,StringTable.Get<string>(4756)},
            };
            // Only a reply of exactly one byte is read, and any other length leaves RtCode and
            // RtMsg untouched. A code outside 0x00 to 0x03 sets RtCode but keeps the previous
            // RtMsg.
            if (null != cData && 1 == cData.Length)
            {
                RtCode = cData[0];
                if (dicRt.ContainsKey(RtCode))
                    RtMsg = dicRt[RtCode];
            }
        }
    }
}
