/*
 * Builds the request body for base bit message 0x53 and reads back its one-byte result. The caller
 * sets AntennaEnable, HexPassword and, optionally, Filter. pack then writes them in that order
 * into cData and sets w. ackUnpack turns a one-byte cData into RtCode and, for listed codes,
 * RtMsg.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgBaseDestoryGb : Message
    {
        private uint antennaEnable;
        private string hexPassword;
        private ParamEpcFilter filter;

        public uint AntennaEnable
        {
            get { return antennaEnable; }
            set { antennaEnable = value; }
        }

        public string HexPassword
        {
            get { return hexPassword; }
            set { hexPassword = value; }
        }

        public ParamEpcFilter Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        /// <summary>
        /// Sets only the message type and id. w stays 0 until pack runs, and any exception thrown
        /// here is discarded.
        /// </summary>
        public MsgBaseDestoryGb()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = 0x53;
                w = 0;
            }
            catch
            {
            }
        }

        public override void pack()
        {
            // Fields go into an oversized bit buffer, with iniSite as the cursor. The buffer is
            // trimmed to iniSite bits at the end, so the body must fit in 8 * BUFFER_SIZE bits.
            bool[] sendBits = new bool[8 * Message.BUFFER_SIZE];
            int iniSite = 0;

            Util.ConvertIntToBitArray(antennaEnable, 32).CopyTo(sendBits, iniSite);
            iniSite += 32;

            // No password length is written, so the field is as long as the hex conversion's
            // output. A hex string giving 4 bytes adds 32 bits.
            byte[] hexPasswordBuff = Util.ConvertHexStringToByteArray(hexPassword);

            Util.ConvertByteArrayToBitArray(hexPasswordBuff).CopyTo(sendBits, iniSite);
            iniSite += 8 * hexPasswordBuff.Length;

            // When present, the filter is written as tag byte 1, then a 16-bit byte count, then
            // the bytes. A 5-byte filter adds 8 + 16 + 40 = 64 bits.
            if (filter != null)
            {
                Util.ConvertIntToBitArray(1, 8).CopyTo(sendBits, iniSite);
                iniSite += 8;

                byte[] paramEpcFilterBuffer = filter.toBytes();
                Util.ConvertIntToBitArray((uint)paramEpcFilterBuffer.Length, 16).CopyTo(sendBits, iniSite);
                iniSite += 16;

                Util.ConvertByteArrayToBitArray(paramEpcFilterBuffer).CopyTo(sendBits, iniSite);
                iniSite += 8 * paramEpcFilterBuffer.Length;
            }

            // With no filter and a 4-byte password, iniSite is 64, so cData is 8 bytes and w = 8.
            bool[] neadSendBits = new bool[iniSite];
            Array.Copy(sendBits, 0, neadSendBits, 0, iniSite);

            cData = Util.ConvertBitArrayToByteArray(neadSendBits);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            Dictionary<Byte, String> rtMsgCodes = new Dictionary<Byte, String>() { 
                {0x00,"com.quaderia.Api.Protocol.Gx.MsgBaseDestoryGb_alert/assemblyname"},
                {0x01,"com.quaderia.Api.Protocol.Gx.MsgBaseDestoryGb_alert/sendfailed"},
                {0x02,"com.quaderia.Api.Protocol.Gx.MsgBaseDestoryGb_setdata"},
                {0x03,"com.quaderia.Api.Protocol.Gx.MsgBaseDestoryGb_fail"},
                {0x04,"com.quaderia.Api.Protocol.Gx.MsgBaseDestoryGb_error"},
                {0x05,"com.quaderia.Api.Protocol.Gx.MsgBaseDestoryGb_canceltagop"},
                {0x06,"com.quaderia.Api.Protocol.Gx.MsgBaseDestoryGb_startmonitor"},
                {0x07,"com.quaderia.Api.Protocol.Gx.MsgBaseDestoryGb_stopmonitor"},
                {0x08,"com.quaderia.Api.Protocol.Gx.MsgBaseDestoryGb_runstate"},
                {0x09,"com.quaderia.Api.Protocol.Gx.MsgBaseDestoryGb_antestate"},
                {0x0a,"com.quaderia.Api.Protocol.Gx.MsgBaseDestoryGb_killfail"}
            };
            // Only a reply of exactly one byte is read. An unlisted code sets RtCode but leaves
            // RtMsg as it was.
            if ((cData != null) && (cData.Length == 1))
            {
                RtCode = cData[0];
                if (rtMsgCodes.ContainsKey(RtCode))
                {
                    RtMsg = rtMsgCodes[RtCode];
                }
            }
        }
    }
}
