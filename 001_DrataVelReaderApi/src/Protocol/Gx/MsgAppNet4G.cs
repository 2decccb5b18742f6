/*
 * Builds the body of a 4G hot-plug notice and reads the reply to it. pack always writes RwType as
 * one byte. Only when RwType is 0x01 does it append a fixed 0x01 byte and then the OnOff byte.
 * ackUnpack takes the first reply byte as the return code and, for replies of three or more bytes,
 * also refreshes OnOff from the third byte.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Collections.Generic;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Hot-plug notice for the 4G module, sent as app message 78.
    /// </summary>
    public class MsgAppNet4G : Message
    {
        public MsgAppNet4G()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 78;
                w = 0;
            }
            catch { }
        }

        private Byte uRwType;
        /// <summary>
        /// 热插拔类型       0x01 4G 模块拔掉      0x02 4G 模块插入
        /// </summary>
        public Byte RwType
        {
            get { return uRwType; }
            set { uRwType = value; }
        }

        private Byte uOnOff;
        /// <summary>
        /// 仅当 RwType = 0x01 时有此参数给出。
        /// 1 4G 关联将断开
        /// 0 4G 关联将保持
        /// </summary>
        public Byte OnOff
        {
            get { return uOnOff; }
            set { uOnOff = value; }
        }

        public override void pack()
        {
            bool[] wArray = new bool[8 * BUFFER_SIZE];
            int wNextPos = 0;
            Util.ConvertIntToBitArray(uRwType, 8).CopyTo(wArray, wNextPos);
            wNextPos += 8;

            // Only the unplug case carries OnOff: RwType 0x01 packs 24 bits (three bytes), while
            // RwType 0x02 packs 8 bits (one byte) and never sends OnOff.
            if (0x01 == uRwType)
            {
                Util.ConvertIntToBitArray(0x01, 8).CopyTo(wArray, wNextPos);
                wNextPos += 8;
                Util.ConvertIntToBitArray(uOnOff, 8).CopyTo(wArray, wNextPos);
                wNextPos += 8;
            }

            // Trims the oversized scratch array to the bits actually written, so cData has no
            // trailing unused bytes.
            bool[] buff = new bool[wNextPos];
            Array.Copy(wArray, 0, buff, 0, wNextPos);
            cData = Util.ConvertBitArrayToByteArray(buff);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            Dictionary<byte, string> respCode = new Dictionary<byte, string>()
			{
				{0x00,"NET_4G_CMD_SUCCESS"},//命令执行正确
				{0x01,"NET_4G_CMD_FAILURE"},//命令执行错误
			};

            if (cData != null && cData.Length != 0)
            {
                this.RtCode = cData[0];
                // A code outside the table still updates RtCode but leaves RtMsg as it was.
                if (respCode.ContainsKey(this.RtCode))
                {
                    this.RtMsg = respCode[this.RtCode];
                }
                if (cData.Length >= 3)
                {
                    int beginPos = 0;
                    BitArray wArray = Util.ConvertByteArrayToBitArray(cData);

                    // Skips the return-code byte and reads and discards byte 1, so OnOff comes
                    // from byte 2; shorter replies leave OnOff unchanged.
                    beginPos += 8;
                    Util.CalculateVal(ref wArray, ref beginPos, 8);
                    uOnOff = (byte)Util.CalculateVal(ref wArray, ref beginPos, 8);
                }
            }
        }
    }
}
