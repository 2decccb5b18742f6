/*
 * Reads or writes group report settings as tagged attributes. When RwType is 0x01, pack writes
 * three tag-value pairs for a 10-byte body: 0x01 with OnOff, 0x02 with GroupType, and 0x03 with a
 * 32-bit CycleTime. Any other RwType sends only that one byte. ackUnpack takes byte 0 as the
 * status, then walks the remaining bytes as tag-value pairs. Attributes may therefore arrive in
 * any order, and ones that are absent keep their current values.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    using DrataVel.Reader.Api.Utils;

    public class MsgAppGroupReportOnOff : Message
    {
        private byte _rwType;

        private byte _onOff;

        private byte _groupType;

        private uint _cycleTime;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsgAppGroupReportOnOff()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 47;
                w = 0;
            }
            catch {}
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void pack()
        {
            bool[] bitData = new bool[8 * BUFFER_SIZE];
            int i = 0;

            Util.ConvertIntToBitArray(_rwType, 8).CopyTo(bitData, i);
            i += 8;
            if (0x01 == _rwType)
            {
                // OnOff
                Util.ConvertIntToBitArray(0x1, 8).CopyTo(bitData, i);
                i += 8;
                Util.ConvertIntToBitArray(_onOff, 8).CopyTo(bitData, i);
                i += 8;

                // GroupType
                Util.ConvertIntToBitArray(0x2, 8).CopyTo(bitData, i);
                i += 8;
                Util.ConvertIntToBitArray(_groupType, 8).CopyTo(bitData, i);
                i += 8;

                // CycleTime
                Util.ConvertIntToBitArray(0x3, 8).CopyTo(bitData, i);
                i += 8;
                Util.ConvertIntToBitArray(_cycleTime, 32).CopyTo(bitData, i);
                i += 32;
            }

            bool[] temp = new bool[i];
            Array.Copy(bitData, 0, temp, 0, i);

            cData = Util.ConvertBitArrayToByteArray(temp);

            w = cData.Length;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ackUnpack()
        {
            // Maps status codes to text; a code not in this table still sets RtCode but leaves
            // RtMsg as it was.
            Dictionary<byte, string> rtCodeDic = new Dictionary<byte, string>
            {
                {0x00, "Successful"},
                {0x01, "Error in request"}
            };
            if (cData != null && cData.Length != 0)
            {
                RtCode = cData[0];
                if (rtCodeDic.ContainsKey(RtCode))
                {
                    RtMsg = rtCodeDic[RtCode];
                }

                // A reply of 1 or 2 bytes carries only the status; attributes are parsed only when
                // at least a tag and a one-byte value follow it.
                if (cData.Length >= 3)
                {
                    BitArray bitData = Util.ConvertByteArrayToBitArray(cData);
                    int n = 8;
                    // The loop runs until the cursor reaches the end of cData. For example, with
                    // status 00, tag 03 and four value bytes, the cursor moves from 8 to 16 and
                    // then to 48, which is 6 bytes times 8, and the loop ends.
                    while (n < cData.Length * 8)
                    {
                        byte attribute = (byte)Util.CalculateVal(ref bitData, ref n, 8);
                        // Value widths come only from this switch; an unknown tag consumes just
                        // its own byte, so the byte after it is read as the next tag.
                        switch (attribute)
                        {
                            case 0x01:
                                _onOff = (byte)Util.CalculateVal(ref bitData, ref n, 8);
                                break;

                            case 0x02:
                                _groupType = (byte)Util.CalculateVal(ref bitData, ref n, 8);
                                break;

                            case 0x03:
                                _cycleTime = (uint)Util.CalculateVal(ref bitData, ref n, 32);
                                break;

                        }
                    }
                }
            }
        }

        public byte RwType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _rwType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _rwType = value; }
        }

        public byte OnOff
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _onOff; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _onOff = value; }
        }

        public byte GroupType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _groupType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _groupType = value; }
        }

        public uint CycleTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _cycleTime; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _cycleTime = value; }
        }
    }
}
