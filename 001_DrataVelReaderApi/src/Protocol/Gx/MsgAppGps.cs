/*
 * Reads or writes a GPS on/off setting. RwType selects the mode: pack always sends it as the first
 * byte and adds tag 0x01 and the OnOff byte only when RwType is 0x01. That gives a 3-byte body in
 * that case and a 1-byte body otherwise. ackUnpack takes byte 0 as the status and, when the reply
 * has at least 3 bytes, takes OnOff from byte 2.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    using DrataVel.Reader.Api.Utils;

    public class MsgAppGps : Message
    {
        private byte _rwType;

        private byte _onOff;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsgAppGps()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 76;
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
                Util.ConvertIntToBitArray(0x1, 8).CopyTo(bitData, i);
                i += 8;
                Util.ConvertIntToBitArray(_onOff, 8).CopyTo(bitData, i);
                i += 8;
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

                if (cData.Length >= 3)
                {
                    BitArray bitData = Util.ConvertByteArrayToBitArray(cData);
                    // Starting at bit 8 skips the status byte, and the next read discards the tag
                    // at byte 1, so OnOff comes from byte 2.
                    int n = 8;
                    Util.CalculateVal(ref bitData, ref n, 8);
                    _onOff = (byte)Util.CalculateVal(ref bitData, ref n, 8);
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
    }
}
