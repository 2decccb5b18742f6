/*
 * Builds the request body for message id 0x13 and decodes its reply. pack writes three things into
 * cData: a 32-bit antenna mask, the password bytes parsed from a hex string, and, when a filter is
 * set, a tagged, length-prefixed filter block. ackUnpack turns a one-byte reply in cData into
 * RtCode and, for known codes, a text in RtMsg. The properties must be set before pack runs, since
 * pack reads the fields directly.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgBaseDestoryEpc : Message
    {
        private UInt32 antennaEnable;
        private String password;
        private ParamEpcFilter filter;

        public UInt32 AntennaEnable
        {
            get { return antennaEnable; }
            set { antennaEnable = value; }
        }

        public String HexPassword
        {
            get { return password; }
            set { password = value; }
        }

        public ParamEpcFilter Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        public MsgBaseDestoryEpc()
        {
            try
            {
                
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = 0x13;
                w = 0;
            }
            catch
            { }
        }

        public override void pack()
        {
            bool[] buf = new bool[8 * BUFFER_SIZE];
            int index = 0;
            Util.ConvertIntToBitArray(antennaEnable, 32).CopyTo(buf, index);
            index += 32;
            // The password is written with no length prefix, so its size is whatever the hex
            // string parses to; for example, 4 password bytes and no filter give an 8-byte body.
            byte[] tempByte = Util.ConvertHexStringToByteArray(password);
            Util.ConvertByteArrayToBitArray(tempByte).CopyTo(buf, index);
            index += 8 * tempByte.Length;
            // The optional filter block is a 0x01 tag byte, a 16-bit byte count, then the filter
            // bytes. With 4 password bytes and a 10-byte filter, the body is 4+4+1+2+10 = 21
            // bytes.
            if (null != filter)
            {
                Util.ConvertIntToBitArray(0x01, 8).CopyTo(buf, index);
                index += 8;
                tempByte = filter.toBytes();
                Util.ConvertIntToBitArray((uint)tempByte.Length, 16).CopyTo(buf, index);
                index += 16;
                Util.ConvertByteArrayToBitArray(tempByte).CopyTo(buf, index);
                index += 8 * tempByte.Length;
            }

            // buf is sized for the largest body, and only the index bits actually written are
            // kept, so cData holds exactly the packed fields.
            bool[] buf1 = new bool[index];
            Array.Copy(buf, 0, buf1, 0, index);

            cData = Util.ConvertBitArrayToByteArray(buf1);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            Dictionary<byte, String> RtCodeMsgDic = new Dictionary<byte, string>
            {
                {0x00, "Success"},
                {0x01, "Param error"},
	            {0x02, "tags operate failed"},
	            {0x03, "no tag found"},
	            {0x04, "back scatter data demodulation time out"},
	            {0x05, "not support key id"},
	            {0x06, "not support tag key"},
	            {0x07, "password wrong"},
	            {0x08, "already inventoryed tags"},
	            {0x09, "kill failed"}
            };
            // Only a reply of exactly one byte is decoded; any other length leaves RtCode and
            // RtMsg as they were. A code missing from the table sets RtCode but keeps the old
            // RtMsg.
            if ((null != cData) && (cData.Length == 1))
            {
                RtCode = cData[0];
                if (RtCodeMsgDic.ContainsKey(RtCode))
                {
                    RtMsg = RtCodeMsgDic[RtCode];
                }
            }
        }
    }
}
