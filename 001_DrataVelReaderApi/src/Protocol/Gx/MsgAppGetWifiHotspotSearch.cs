/*
 * Sends a 32-bit serial number and decodes the reply into that serial plus optional hotspot search
 * text. The constructor fixes the message type, pack turns SerialNo into cData, and ackUnpack
 * reads the reply in cData back into fields. SerialNo must therefore be set before pack, and
 * HotsportData only has a value after a reply has been unpacked.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Text;

    using DrataVel.Reader.Api.Utils;

    public class MsgAppGetWifiHotspotSearch : Message
    {
        private uint _serialNo;

        private string _hotsportData;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsgAppGetWifiHotspotSearch()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 50;
                w = 0;
            }
            catch {}
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void pack()
        {
            bool[] bitData = new bool[BUFFER_SIZE * 8];
            int i = 0;
            // The body is a single 32-bit field, so the packed body is 4 bytes; bitData is trimmed
            // to the i bits written before it becomes bytes.
            Util.ConvertIntToBitArray(_serialNo, 32).CopyTo(bitData, i);
            i += 32;

            bool[] temp = new bool[i];
            Array.Copy(bitData, 0, temp, 0, i);

            cData = Util.ConvertBitArrayToByteArray(temp);

            w = cData.Length;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ackUnpack()
        {
            if (cData != null && cData.Length != 0)
            {
                int n = 0;

                BitArray bitData = Util.ConvertByteArrayToBitArray(cData);
                _serialNo = (uint)Util.CalculateVal(ref bitData, ref n, 32);
                // Bytes remain after the serial only when the reply carries hotspot text; a 4-byte
                // reply leaves _hotsportData as it was, which is null on a new instance.
                if (n / 8 < cData.Length)
                {
                    // A 16-bit length gives the count of UTF-8 bytes that follow, so with n at bit
                    // 48 the text starts at byte 6; a length of 0 leaves the text unchanged.
                    ushort length = (ushort)Util.CalculateVal(ref bitData, ref n, 16);
                    if (length > 0)
                    {
                        byte[] hotsportData = new byte[length];
                        Array.Copy(cData, n / 8, hotsportData, 0, length);
                        _hotsportData = Encoding.UTF8.GetString(hotsportData);
                        n += 8 * length;
                    }
                }
                
                // Any non-empty reply counts as success; no status byte is read.
                RtCode = 0x00;
            }
        }

        public uint SerialNo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _serialNo; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _serialNo = value; }
        }

        /// <summary>
        /// Hotsport search data
        /// </summary>
        public string HotsportData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _hotsportData; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _hotsportData = value; }
        }
    }
}
