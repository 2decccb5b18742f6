/*
 * Builds the payload for application message id 61, which sets the device host name, and decodes
 * the one-byte status reply. pack writes a 16-bit length followed by the name's ASCII bytes into
 * cData and stores the byte count in w. ackUnpack maps reply code 0 or 1 to Failed or Success.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;
namespace DrataVel.Reader.Api.Protocol.Gx
{
    /****设置主机名称*****/
    public class MsgAppSetHostName : Message
    {
        //设置逻辑设备名称

        private string hostname = string.Empty;

        public string Name { get => this.hostname; set => this.hostname = value; }

        public MsgAppSetHostName()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 61;
                w = 0;
            }
            catch { }
        }

        public override void pack()
        {
            bool[] bits = new bool[BUFFER_SIZE * 8];
            int currentIndex = 0;
            // A null or empty name writes nothing, so the trimmed bit array is empty. For
            // "reader01" the payload is the length 8 in two bytes plus eight ASCII bytes, ten
            // bytes in all.
            if (!string.IsNullOrEmpty(hostname))
            {
                Util.ConvertIntToBitArray((uint)hostname.Length, 16).CopyTo(bits, currentIndex);
                currentIndex += 16;
                byte[] ip = System.Text.Encoding.ASCII.GetBytes(hostname);
                Util.ConvertByteArrayToBitArray(ip).CopyTo(bits, currentIndex);
                currentIndex += ip.Length * 8;
            }
            bool[] tempBArray = new bool[currentIndex];
            Array.Copy(bits, 0, tempBArray, 0, currentIndex);
            cData = Util.ConvertBitArrayToByteArray(tempBArray);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            Dictionary<byte, string> kc = new Dictionary<byte, string>
            {
                {0x00 ,"Failed" },
                {0x01 ,"Success" },
            };
            // Only a reply of exactly one byte is decoded. Any other length leaves RtCode and
            // RtMsg untouched.
            if (null == cData || 1 != cData.Length) { return; }
            RtCode = cData[0];
            if (kc.ContainsKey(RtCode)) { RtMsg = kc[RtCode]; }
        }
    }
}
