/*
 * Builds the app command that sets up the reader's UDP active reporting and reads back its
 * one-byte reply. The constructor fixes the message type. pack serializes the four properties into
 * cData and sets w to its length. ackUnpack then reads the reader's answer from cData into RtCode
 * and RtMsg. The body starts with an untagged switch byte, followed by tag 0x01 with the IP, tag
 * 0x02 with the port and tag 0x03 with the cycle.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

/// <summary>
/// 类型公告----设置UDP上报属性
/// </summary>
namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppSetUdpReport : Message
    {
      
        private byte onOff;
        private String reportIp;
        private UInt16 reportPort;
        private UInt16 cycle;

        /// <summary>
        /// UDP主动上报开关, 1为开, 0为关
        /// </summary>
        public byte OnOff
        {
            get { return onOff; }
            set { onOff = value; }
        }

        /// <summary>
        /// 被报IP
        /// </summary>
        public String ReportIp
        {
            get { return reportIp; }
            set { reportIp = value; }
        }

        /// <summary>
        /// 被报端口
        /// </summary>
        public UInt16 ReportPort
        {
            get { return reportPort; }
            set { reportPort = value; }
        }

        /// <summary>
        /// 上报周期
        /// </summary>
        public UInt16 Cycle
        {
            get { return cycle; }
            set { cycle = value; }
        }



        public MsgAppSetUdpReport()
        {
            try
            {
                // An app command; message id 0x27 picks out this command.
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = (byte)eAppMid.SetUdpReport;
                w = 0;
            }
            catch (Exception ex)
            {
               
            }
        }

        public override void pack()
        {
            // Bits are staged in a scratch array sized for BUFFER_SIZE bytes and trimmed to
            // iCurrent at the end, so cData holds only what was written.
            bool[] bAll = new bool[BUFFER_SIZE * 8];
            int iCurrent = 0;

            //1
            Util.ConvertIntToBitArray(onOff, 8).CopyTo(bAll, iCurrent);
            iCurrent += 8;
            //5
            Util.ConvertIntToBitArray(0x01, 8).CopyTo(bAll, iCurrent);
            iCurrent += 8;
            string[] strArray;
            strArray = reportIp.Split('.');
            foreach (string s in strArray)
            {
                Util.ConvertIntToBitArray(byte.Parse(s), 8).CopyTo(bAll, iCurrent);
                iCurrent += 8;
            }
            //7
            Util.ConvertIntToBitArray(0x02, 8).CopyTo(bAll, iCurrent);
            iCurrent += 8;
            Util.ConvertIntToBitArray(reportPort, 16).CopyTo(bAll, iCurrent);
            iCurrent += 16;
            //9
            Util.ConvertIntToBitArray(0x03, 8).CopyTo(bAll, iCurrent);
            iCurrent += 8;
            Util.ConvertIntToBitArray(cycle, 16).CopyTo(bAll, iCurrent);
            iCurrent += 16;

            // For a four-part address the total is 8+8+32+8+16+8+16 = 96 bits, so cData is 12
            // bytes and w becomes 12.
            bool[] dstbAll = new bool[iCurrent];

            Array.Copy(bAll, 0, dstbAll, 0, iCurrent);
            cData = Util.ConvertBitArrayToByteArray(dstbAll);
            w = cData.Length;
        }
      
        public override void ackUnpack()
        {
            Dictionary<byte, string> dicErrCode = new Dictionary<byte, string>()
            {
                {0x00,"操作成功"},
                {0x01,"参数无效"}
            };
            // Only a single-byte reply is read; any other length leaves RtCode and RtMsg as they
            // were. A code outside the table sets RtCode but not RtMsg.
            if (cData != null && cData.Length == 1)
            {
                RtCode = cData[0];
                if (dicErrCode.ContainsKey(RtCode))
                {
                    RtMsg = dicErrCode[RtCode];
                }
            }
        }

     
    }
}
