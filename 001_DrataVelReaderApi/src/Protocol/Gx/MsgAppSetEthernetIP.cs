/*
 * Builds the request payload for an application-category message with id 4 that sends Ethernet
 * address settings, and decodes the single-byte status reply. pack writes a one-byte AutoIp flag
 * and, only when that flag is 1, appends five tagged groups holding the IP, mask, gateway and two
 * DNS addresses. It then trims its scratch bit buffer to what was written and stores the bytes in
 * cData and their count in w. ackUnpack interprets cData as a one-byte status reply.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /****配置Ethernet IP*****/
    public class MsgAppSetEthernetIP : Message
    {
        //自动分配IP

        private byte autoip;
        //设置IP

        private string ip = string.Empty;
        //子网掩码

        private string mask = string.Empty;
        //网关

        private string gateway = string.Empty;
        //DNS1

        private string dns1 = string.Empty;
        //DNS2

        private string dns2 = string.Empty;

        public byte AutoIp { get => this.autoip; set => this.autoip = value; }
        public string IP { get => this.ip; set => this.ip = value; }
        public string Mask { get => this.mask; set => this.mask = value; }
        public string Gateway { get => this.gateway; set => this.gateway = value; }
        public string Dns1 { get => this.dns1; set => this.dns1 = value; }
        public string Dns2 { get => this.dns2; set => this.dns2 = value; }

        /// <summary>
        /// Marks the message as an application-category command with id 4, with a zero payload
        /// length until pack runs.
        /// </summary>
        public MsgAppSetEthernetIP()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 4;
                w = 0;
            }
            catch { }
        }

        public override void pack()
        {
            // Scratch buffer of BUFFER_SIZE bytes' worth of bits. currentIndex tracks the next
            // free bit and ends as the exact payload length in bits.
            bool[] bits = new bool[BUFFER_SIZE * 8];
            int currentIndex = 0;

            Util.ConvertIntToBitArray(autoip, 8).CopyTo(bits, currentIndex);
            currentIndex += 8;
            // Address groups are written only when AutoIp is 1. Any other value gives a one-byte
            // payload holding just the flag.
            if (1 == autoip)
            {
                Util.ConvertIntToBitArray(1, 8).CopyTo(bits, currentIndex);
                currentIndex += 8;
                // byte.Parse throws for any part that is not numeric or lies outside 0–255,
                // including the empty string left by an unset field. So all five strings must hold
                // dotted numbers when AutoIp is 1.
                foreach (var item in ip.Split('.'))
                {
                    Util.ConvertIntToBitArray(byte.Parse(item), 8).CopyTo(bits, currentIndex);
                    currentIndex += 8;
                }
                Util.ConvertIntToBitArray(2, 8).CopyTo(bits, currentIndex);
                currentIndex += 8;
                foreach (var item in mask.Split('.'))
                {
                    Util.ConvertIntToBitArray(byte.Parse(item), 8).CopyTo(bits, currentIndex);
                    currentIndex += 8;
                }
                Util.ConvertIntToBitArray(3, 8).CopyTo(bits, currentIndex);
                currentIndex += 8;
                foreach (var item in gateway.Split('.'))
                {
                    Util.ConvertIntToBitArray(byte.Parse(item), 8).CopyTo(bits, currentIndex);
                    currentIndex += 8;
                }
                Util.ConvertIntToBitArray(4, 8).CopyTo(bits, currentIndex);
                currentIndex += 8;
                foreach (var item in dns1.Split('.'))
                {
                    Util.ConvertIntToBitArray(byte.Parse(item), 8).CopyTo(bits, currentIndex);
                    currentIndex += 8;
                }
                Util.ConvertIntToBitArray(5, 8).CopyTo(bits, currentIndex);
                currentIndex += 8;
                foreach (var item in dns2.Split('.'))
                {
                    Util.ConvertIntToBitArray(byte.Parse(item), 8).CopyTo(bits, currentIndex);
                    currentIndex += 8;
                }
            }

            // Trimming to currentIndex keeps the unused tail of the scratch buffer out of cData,
            // so w reports only the bytes actually written.
            bool[] tempBArray = new bool[currentIndex];
            Array.Copy(bits, 0, tempBArray, 0, currentIndex);
            cData = Util.ConvertBitArrayToByteArray(tempBArray);
            w = cData.Length;

        }

        public override void ackUnpack()
        {
            // Status code table: 0 maps to Failed, 1 to Success.
            Dictionary<byte, string> kc = new Dictionary<byte, string>
            {
                {0x00 ,"Failed" },
                {0x01 ,"Success" },
            };
            // A reply that is missing or not exactly one byte is ignored, leaving RtCode and RtMsg
            // as they were. A code outside the table sets RtCode but leaves RtMsg unchanged.
            if (null == cData || 1 != cData.Length) { return; }
            RtCode = cData[0];
            if (kc.ContainsKey(RtCode)) { RtMsg = kc[RtCode]; }
        }
    }
}
