/*
 * Builds the app command that sends one packet of whitelist content to the reader and reads back
 * the reader's acknowledgment. pack lays out a 32-bit packet number, a 16-bit content length and
 * the raw content bytes into cData. ackUnpack reads the echoed packet number and a return code
 * from the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
	/// 设置白名单
	/// </summary>
	public class MsgAppSetWhiteList : Message
    {
        /// <summary>
        /// 包序号，每次更新白名单包序号+1（从0开始）
        /// </summary>
        private UInt32 packetNumber;
        /// <summary>
        /// 白名单内容
        /// </summary>
        private byte[] packetContent;


        /// <summary>
        /// 包序号
        /// </summary>
        public UInt32 PacketNumber
        {
            get
            {
                return packetNumber;
            }

            set
            {
                this.packetNumber = value;
            }
        }

        /// <summary>
        /// 最大值0xFFFF	，UTF-8格式
        /// </summary>
        public byte[] PacketContent
        {
            get
            {
                return packetContent;
            }

            set
            {
                this.packetContent = value;
            }
        }

     

        /// <summary>
        /// An app command, msgId 0x21.
        /// </summary>
        public MsgAppSetWhiteList()
		{
			try
			{
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = (byte)eAppMid.SetWhiteList;
                w = 0;
			}
			catch (Exception ex)
			{
                
			}
		}

        /// <summary>
        /// 打包
        /// </summary>
        public override void pack()
        {
            bool[] bAll = new bool[BUFFER_SIZE * 8];
            int iCurrent = 0;
            //包序号
            Util.ConvertIntToBitArray(packetNumber, 32).CopyTo(bAll, iCurrent);
            iCurrent += 32;
            //内容长度
            int iLength = 0;
            if (packetContent != null)
            {
                iLength = packetContent.Length;
            }
            Util.ConvertIntToBitArray((UInt32)iLength, 16).CopyTo(bAll, iCurrent);
            iCurrent += 16;

            Util.ConvertByteArrayToBitArray(packetContent).CopyTo(bAll, iCurrent);
            // Example: 10 content bytes give 32+16+80 = 128 bits, so w becomes 16.
            iCurrent += 8 * iLength;

            bool[] dstbAll = new bool[iCurrent];

            Array.Copy(bAll, 0, dstbAll, 0, iCurrent);
            cData = Util.ConvertBitArrayToByteArray(dstbAll);
            w = cData.Length;
        }
       

        public override void ackUnpack()
        {
            Dictionary<byte, string> dicErrCode = new Dictionary<byte, string>();
            dicErrCode.Add(0x00, "操作成功");
            dicErrCode.Add(0x01, "内容长度无效");
            // The reply must be exactly 5 bytes: 32 bits of packet number, then an 8-bit return
            // code, read in that order as CalculateVal advances iStart. Other lengths leave
            // PacketNumber and RtCode unchanged.
            if (cData != null && cData.Length == 5)
            {
                int iStart = 0;
                BitArray bTmp = Util.ConvertByteArrayToBitArray(cData);

                // This overwrites PacketNumber with the value the reader echoes, so after the ack
                // the property holds the reply's number rather than the one sent.
                PacketNumber = (uint)Util.CalculateVal(ref bTmp, ref iStart, 32);
                RtCode = (byte)Util.CalculateVal(ref bTmp, ref iStart, 8);
            }
        }
        
    }

}
