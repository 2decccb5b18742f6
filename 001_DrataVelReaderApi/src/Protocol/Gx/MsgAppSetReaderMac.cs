/*
 * Sends application message id 19 carrying a new Ethernet MAC address as raw bytes, and decodes
 * the one-byte status reply into RtCode and RtMsg.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;
namespace DrataVel.Reader.Api.Protocol.Gx
{
    /****修改网管口MAC地址*****/
    public class MsgAppSetReaderMac : Message
    {
        //读写器网口MAC 

        private string mac;

        public string EthernetMac { get => this.mac; set => this.mac = value; }

        public MsgAppSetReaderMac()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 19;
                w = 0;
            }
            catch { }
        }

        public override void pack()
        {
            // Dash and colon separators are stripped, so "AA-BB-CC-DD-EE-FF" reaches the hex
            // converter as "AABBCCDDEEFF". The stripped text is stored back into the field, so
            // EthernetMac reads without separators after pack. The field must be set before pack.
            mac = mac.Replace("-", "");
            mac = mac.Replace(":", "");
            cData = Util.ConvertHexStringToByteArray(mac);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            Dictionary<byte, string> kc = new Dictionary<byte, string>
            {
                {0x00 ,"Failed" },
                {0x01 ,"Success" },
            };
            // A reply that is not exactly one byte is ignored.
            if (null == cData || 1 != cData.Length) { return; }
            RtCode = cData[0];
            if (kc.ContainsKey(RtCode)) { RtMsg = kc[RtCode]; }
        }
    }
}
