/*
 * Builds the payload for application message id 85, which configures a custom service, and decodes
 * its one-byte status reply. Unlike the tagged messages beside it, pack writes every field in a
 * fixed order with no tags or optional parts. The order is a one-byte switch, five 16-bit values
 * (start, over, stack time, minimum read count, request timeout), then a 16-bit length and the
 * service URL in ASCII. The bytes land in cData with their count in w. ackUnpack maps reply code 0
 * or 1 to Failed or Success.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /*定制服务消息配置*/
    public class MsgAppSetJszy : Message
    {
        //开关

        private byte onoff;
        //默认启动时间

        private ushort startTime;
        //默认超时时间

        private ushort overTime;
        //驻留时间

        private ushort stackTime;
        //最小读取次数

        private ushort minReadCount;
        //请求超时时间 

        private ushort httpRequestTimeout;
        //服务的URL地址 

        private string lsURL;

        public byte OnOff { get => this.onoff; set => this.onoff = value; }
        public ushort StartTime { get => this.startTime; set => this.startTime = value; }
        public ushort OverTime { get => this.overTime; set => this.overTime = value; }
        public ushort StackTime { get => this.stackTime; set => this.stackTime = value; }
        public ushort MinReadCount { get => this.minReadCount; set => this.minReadCount = value; }
        public ushort HttpRequestTimeout { get => this.httpRequestTimeout; set => this.httpRequestTimeout = value; }
        public string LsUrl { get => this.lsURL; set => this.lsURL = value; }

        public MsgAppSetJszy()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 85;
                w = 0;
            }
            catch { }
        }

        public override void pack()
        {
            bool[] bits = new bool[BUFFER_SIZE * 8];
            int currentIndex = 0;
            // The fixed part is 8 bits, plus five 16-bit fields, plus the 16-bit URL length: 104
            // bits, or 13 bytes. A 20-character URL therefore makes the payload 33 bytes.
            Util.ConvertIntToBitArray(onoff, 8).CopyTo(bits, currentIndex);
            currentIndex += 8;
            Util.ConvertIntToBitArray(startTime, 16).CopyTo(bits, currentIndex);
            currentIndex += 16;
            Util.ConvertIntToBitArray(overTime, 16).CopyTo(bits, currentIndex);
            currentIndex += 16;
            Util.ConvertIntToBitArray(stackTime, 16).CopyTo(bits, currentIndex);
            currentIndex += 16;
            Util.ConvertIntToBitArray(minReadCount, 16).CopyTo(bits, currentIndex);
            currentIndex += 16;
            Util.ConvertIntToBitArray(httpRequestTimeout, 16).CopyTo(bits, currentIndex);
            currentIndex += 16;
            // LsUrl has no default and is read unconditionally, so it must be set before pack. An
            // empty string still writes a zero length and no URL bytes.
            Util.ConvertIntToBitArray((uint)lsURL.Length, 16).CopyTo(bits, currentIndex);
            currentIndex += 16;
            byte[] ip = System.Text.Encoding.ASCII.GetBytes(lsURL);
            Util.ConvertByteArrayToBitArray(ip).CopyTo(bits, currentIndex);
            currentIndex += ip.Length * 8;

            // The scratch buffer is cut down to the written bits before conversion, so cData and w
            // match the real payload size.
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
            // Only a one-byte reply is decoded. Anything else leaves RtCode and RtMsg unchanged.
            if (null == cData || 1 != cData.Length) { return; }
            RtCode = cData[0];
            if (kc.ContainsKey(RtCode)) { RtMsg = kc[RtCode]; }
        }
    }
}
