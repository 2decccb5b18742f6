/*
 * Builds app message 35, which pairs a GPO index with a 16-bit keep time, and reads its one-byte
 * reply into a return code and a message.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;
namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppSetAlarmPerform : Message
    {
        public MsgAppSetAlarmPerform()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 35;
                w = 0;
            }
            catch { }
        }

        private byte uGpoIndex;

        public byte GpoIndex
        {
            get { return uGpoIndex; }
            set { uGpoIndex = value; }
        }

        private UInt16 uKeepTime;

        public UInt16 KeepTime
        {
            get { return uKeepTime; }
            set { uKeepTime = value; }
        }

        /// <summary>
        /// Writes GpoIndex as 8 bits and then KeepTime as 16 bits, 24 bits in all, so cData is
        /// always three bytes whatever the values. The UInt16 type of KeepTime is what keeps it
        /// within its 16-bit slot.
        /// </summary>
        public override void pack()
        {
            bool[] wArray = new bool[BUFFER_SIZE * 8];
            int wNextPos = 0;
            Util.ConvertIntToBitArray(uGpoIndex, 8).CopyTo(wArray, wNextPos);
            wNextPos += 8;
            Util.ConvertIntToBitArray(uKeepTime, 16).CopyTo(wArray, wNextPos);
            wNextPos += 16;

            bool[] buff = new bool[wNextPos];
            Array.Copy(wArray, 0, buff, 0, wNextPos);
            cData = Util.ConvertBitArrayToByteArray(buff);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            // Code 0x01 reports an invalid GPO state, and success reuses the inventory success
            // label.
            Dictionary<byte, string> respCode = new Dictionary<byte, string>()
			{
				{0x00,"INVENTORYCODE_CMD_SUCCESS"},//命令执行正确
				{0x01,"PARAM_GPO_STATE_INVALID"},//GPO状态错误
			};
            // Only a reply of exactly one byte is decoded. Other replies leave RtCode and RtMsg as
            // they were, and a code missing from the table sets RtCode alone.
            if (cData != null && cData.Length == 1)
            {
                this.RtCode = cData[0];
                if (respCode.ContainsKey(this.RtCode))
                {
                    this.RtMsg = respCode[this.RtCode];
                }
            }
        }
    }
}
