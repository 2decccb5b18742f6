/*
 * Builds the payload for application message id 41, which configures HTTP data reporting, and
 * decodes its one-byte status reply. pack always writes a fixed 7-byte header: on/off, 16-bit
 * cycle, format, 16-bit timeout and cache flag. After the header it appends a tagged,
 * length-prefixed entry for each non-empty URL and for each non-empty authentication string. The
 * trimmed result goes to cData with its byte count in w. ackUnpack reads cData as the reply and
 * maps code 0 or 1 to Failed or Success.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /****开启HTTP上报数据功能*****/
    public class MsgAppSetHttpReport : Message
    {
        //HTTP上报的开启状态

        private byte switchOnOff;
        //HTTP上报周期

        private ushort cycle;
        //HTTP数据包格式

        private byte format;
        //HTTP接口连接超时时间

        private ushort timeout;
        //HTTP缓存存储功能

        private byte cacheOnOff;
        //HTTP站点URL

        private List<string> lsURL;
        //HTTP认证Key

        private string httpATMAKey;
        //HTTP认证组织

        private string httpATMAOrganization;
        //HTTP认证租户

        private string httpATMATenant;
        //HTTP认证站点

        private string httpATMASitey;

        public byte OnOff { get => this.switchOnOff; set => this.switchOnOff = value; }
        public ushort Cycle { get => this.cycle; set => this.cycle = value; }
        public byte Format { get => this.format; set => this.format = value; }
        public ushort Timeout { get => this.timeout; set => this.timeout = value; }
        public byte CacheOnOff { get => this.cacheOnOff; set => this.cacheOnOff = value; }
        public List<string> LsUrl { get => this.lsURL; set => this.lsURL = value; }
        public string ATMAKey { get => this.httpATMAKey; set => this.httpATMAKey = value; }
        public string ATMAOrganization { get => this.httpATMAOrganization; set => this.httpATMAOrganization = value; }
        public string ATMATenant { get => this.httpATMATenant; set => this.httpATMATenant = value; }
        public string ATMASitey { get => this.httpATMASitey; set => this.httpATMASitey = value; }

        public MsgAppSetHttpReport()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 41;
                w = 0;
            }
            catch { }
        }

        public override void pack()
        {
            bool[] bits = new bool[BUFFER_SIZE * 8];
            int currentIndex = 0;
            // Header fields are written in this fixed order and width: 8 + 16 + 8 + 16 + 8 = 56
            // bits. Every payload therefore begins with these 7 bytes, whatever optional entries
            // follow.
            Util.ConvertIntToBitArray(switchOnOff, 8).CopyTo(bits, currentIndex);
            currentIndex += 8;
            Util.ConvertIntToBitArray(cycle, 16).CopyTo(bits, currentIndex);
            currentIndex += 16;
            Util.ConvertIntToBitArray(format, 8).CopyTo(bits, currentIndex);
            currentIndex += 8;
            Util.ConvertIntToBitArray(timeout, 16).CopyTo(bits, currentIndex);
            currentIndex += 16;
            Util.ConvertIntToBitArray(cacheOnOff, 8).CopyTo(bits, currentIndex);
            currentIndex += 8;

            // A null or empty URL list adds nothing, so LsUrl may be left unset.
            if (null != lsURL && lsURL.Count > 0)
            {
                // The loop counts from 1 so that each URL's tag is its 1-based list position.
                // Empty entries are skipped but still use up their position, so a list of "a", "",
                // "b" yields tags 1 and 3.
                for (int i = 1; i <= lsURL.Count; i++)
                {
                    if (!string.IsNullOrEmpty(lsURL[i - 1]))
                    {
                        // Each URL entry is a one-byte tag, a 16-bit character count, then the
                        // ASCII bytes. A 20-character URL takes 1 + 2 + 20 = 23 bytes.
                        Util.ConvertIntToBitArray((uint)i, 8).CopyTo(bits, currentIndex);
                        currentIndex += 8;
                        Util.ConvertIntToBitArray((uint)lsURL[i - 1].Length, 16).CopyTo(bits, currentIndex);
                        currentIndex += 16;
                        byte[] ip = System.Text.Encoding.ASCII.GetBytes(lsURL[i - 1]);
                        Util.ConvertByteArrayToBitArray(ip).CopyTo(bits, currentIndex);
                        currentIndex += ip.Length * 8;
                    }
                }
            }
            // Authentication strings use fixed tags 17 to 20 (key, organization, tenant, site)
            // with the same tag, 16-bit length and ASCII layout. Each one is omitted when null or
            // empty, and they always follow the URL entries. A key "abc" adds tag 17, length 3 and
            // three bytes, six bytes in all.
            if (!string.IsNullOrEmpty(httpATMAKey))
            {
                Util.ConvertIntToBitArray(17, 8).CopyTo(bits, currentIndex);
                currentIndex += 8;
                Util.ConvertIntToBitArray((uint)httpATMAKey.Length, 16).CopyTo(bits, currentIndex);
                currentIndex += 16;
                byte[] ip = System.Text.Encoding.ASCII.GetBytes(httpATMAKey);
                Util.ConvertByteArrayToBitArray(ip).CopyTo(bits, currentIndex);
                currentIndex += ip.Length * 8;
            }
            if (!string.IsNullOrEmpty(httpATMAOrganization))
            {
                Util.ConvertIntToBitArray(18, 8).CopyTo(bits, currentIndex);
                currentIndex += 8;
                Util.ConvertIntToBitArray((uint)httpATMAOrganization.Length, 16).CopyTo(bits, currentIndex);
                currentIndex += 16;
                byte[] ip = System.Text.Encoding.ASCII.GetBytes(httpATMAOrganization);
                Util.ConvertByteArrayToBitArray(ip).CopyTo(bits, currentIndex);
                currentIndex += ip.Length * 8;
            }
            if (!string.IsNullOrEmpty(httpATMATenant))
            {
                Util.ConvertIntToBitArray(19, 8).CopyTo(bits, currentIndex);
                currentIndex += 8;
                Util.ConvertIntToBitArray((uint)httpATMATenant.Length, 16).CopyTo(bits, currentIndex);
                currentIndex += 16;
                byte[] ip = System.Text.Encoding.ASCII.GetBytes(httpATMATenant);
                Util.ConvertByteArrayToBitArray(ip).CopyTo(bits, currentIndex);
                currentIndex += ip.Length * 8;
            }
            if (!string.IsNullOrEmpty(httpATMASitey))
            {
                Util.ConvertIntToBitArray(20, 8).CopyTo(bits, currentIndex);
                currentIndex += 8;
                Util.ConvertIntToBitArray((uint)httpATMASitey.Length, 16).CopyTo(bits, currentIndex);
                currentIndex += 16;
                byte[] ip = System.Text.Encoding.ASCII.GetBytes(httpATMASitey);
                Util.ConvertByteArrayToBitArray(ip).CopyTo(bits, currentIndex);
                currentIndex += ip.Length * 8;
            }
            // Only the bits actually written are kept. w therefore equals the 7-byte header plus
            // whichever optional entries were present.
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
            // A reply that is null or not exactly one byte is ignored. An unknown code sets RtCode
            // without changing RtMsg.
            if (null == cData || 1 != cData.Length) { return; }
            RtCode = cData[0];
            if (kc.ContainsKey(RtCode)) { RtMsg = kc[RtCode]; }
        }
    }
}
