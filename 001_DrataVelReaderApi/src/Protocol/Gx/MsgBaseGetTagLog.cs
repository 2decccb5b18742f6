/*
 * Decodes the reply to message id 0x0a into a repeat count and an RSSI byte; ackUnpack is the only
 * behavior beyond setting the message type.
 */
using System;
using System.Collections;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgBaseGetTagLog : Message
    {
        private UInt32 repeatedTime;
        private byte rssi;

        public UInt32 RepeatedTime
        {
            get { return repeatedTime; }
            set { repeatedTime = value; }
        }

        public byte RssiTV
        {
            get { return rssi; }
            set { rssi = value; }
        }


        public MsgBaseGetTagLog()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = 0x0a;
                w = 0;
            }
            catch
            { }
        }

        public override void ackUnpack()
        {
            if ((null != cData) && (cData.Length != 0))
            {
                int index = 0;
                BitArray DataBitArray = Util.ConvertByteArrayToBitArray(cData);
                // The first 16 bits are the repeat count, widened into the 32-bit field, so
                // RepeatedTime is at most 65535 after unpacking. The next 8 bits are the RSSI, and
                // any later bytes are ignored.
                repeatedTime = (ushort)Util.CalculateVal(ref DataBitArray, ref index, 16);
                rssi = (byte)Util.CalculateVal(ref DataBitArray, ref index, 8);
                RtCode = 0x00;
            }
        }
    }
}
