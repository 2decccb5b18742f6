/*
 * Builds the request body for base bit message 0x40 and interprets its one-byte reply. pack writes
 * a fixed head: AntennaEnable (32 bits), then InventoryMode and Area (8 bits each). Up to three
 * optional fields follow, each led by a tag byte, in the fixed order 1, 2, 23. pack stores the
 * result in cData and sets w to its byte length. ackUnpack maps a single-byte cData to RtCode and
 * RtMsg.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class MsgBaseInventory6b : Message
    {
        private uint antennaEnable;
        private byte inventoryMode;
        private byte area;
        private Param6bReadUserdata readUserdata;
        private string hexMatchTid;
        private byte[] bMatchTid;
        private uint timeout;

        public uint AntennaEnable
        {
            get { return antennaEnable; }
            set { antennaEnable = value; }
        }

        public byte InventoryMode
        {
            get { return inventoryMode; }
            set { inventoryMode = value; }
        }

        public byte Area
        {
            get { return area; }
            set { area = value; }
        }

        public Param6bReadUserdata ReadUserdata
        {
            get { return readUserdata; }
            set { readUserdata = value; }
        }

        /// <summary>
        /// Setting the hex form also refreshes BMatchTid. A null or empty string leaves BMatchTid
        /// at its previous value, so the two properties can then disagree.
        /// </summary>
        public string HexMatchTid
        {
            get { return hexMatchTid; }
            set
            {
                hexMatchTid = value;
                if (!string.IsNullOrEmpty(hexMatchTid))
                {
                    bMatchTid = Util.ConvertHexStringToByteArray(hexMatchTid);
                }
            }
        }

        public byte[] BMatchTid
        {
            get { return bMatchTid; }
            set { bMatchTid = value; }
        }

        public uint Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }

        /// <summary>
        /// Sets only the message type and id. w is 0 until pack runs, and any exception here is
        /// discarded.
        /// </summary>
        public MsgBaseInventory6b()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = 0x40;
                w = 0;
            }
            catch
            {
            }
        }

        public override void pack()
        {
            // iniSite is the bit cursor into an oversized buffer. The result is trimmed to iniSite
            // bits, so the whole body must fit in 8 * BUFFER_SIZE bits.
            bool[] sendBits = new bool[8 * Message.BUFFER_SIZE];
            int iniSite = 0;

            Util.ConvertIntToBitArray(antennaEnable, 32).CopyTo(sendBits, iniSite);
            iniSite += 32;
            Util.ConvertIntToBitArray(inventoryMode, 8).CopyTo(sendBits, iniSite);
            iniSite += 8;
            Util.ConvertIntToBitArray(area, 8).CopyTo(sendBits, iniSite);
            iniSite += 8;

            // Tag 1 is followed directly by the user-data bytes, with no length field. Their count
            // is whatever toBytes returns.
            if (readUserdata != null)
            {
                Util.ConvertIntToBitArray(1, 8).CopyTo(sendBits, iniSite);
                iniSite += 8;

                byte[] param6bReadUserDataBuff = readUserdata.toBytes();
                Util.ConvertByteArrayToBitArray(param6bReadUserDataBuff).CopyTo(sendBits, iniSite);
                iniSite += 8 * param6bReadUserDataBuff.Length;
            }

            // The TID match is written as tag 2 only when it is exactly 8 bytes. Any other length
            // is left out without error.
            if ((bMatchTid != null) && (bMatchTid.Length == 8))
            {
                Util.ConvertIntToBitArray(2, 8).CopyTo(sendBits, iniSite);
                iniSite += 8;
                Util.ConvertByteArrayToBitArray(bMatchTid).CopyTo(sendBits, iniSite);
                iniSite += 8 * bMatchTid.Length;
            }

            // A zero timeout leaves the field out. Otherwise tag 23 precedes a 32-bit value.
            if (timeout != 0)
            {
                Util.ConvertIntToBitArray(23, 8).CopyTo(sendBits, iniSite);
                iniSite += 8;
                Util.ConvertIntToBitArray(timeout, 32).CopyTo(sendBits, iniSite);
                iniSite += 32;
            }

            // Take 3 bytes of user data, an 8-byte TID and a nonzero timeout. iniSite is then 48 +
            // 32 + 72 + 40 = 192 bits, so cData is 24 bytes and w = 24.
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
                {0x02,"com.quaderia.Api.Protocol.Gx.MsgBaseInventory6b_nooperationantenna"},
                {0x03,"com.quaderia.Api.Protocol.Gx.MsgBaseInventory6b_execmdfail"},
                {0x04,"com.quaderia.Api.Protocol.Gx.MsgBaseDestoryGb_runstate"}
            };
            // Replies other than exactly one byte are ignored. An unlisted code updates RtCode
            // without touching RtMsg.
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
