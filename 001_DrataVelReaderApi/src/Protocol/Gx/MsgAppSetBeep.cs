/*
 * Builds app message 31 from two bytes, OnOff followed by BeepType, and decodes the reader's
 * one-byte reply, in which 0x01 marks an invalid beep state.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;
namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppSetBeep : Message
    {
        public MsgAppSetBeep()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 31;
                w = 0;
            }
            catch { }
        }

        private byte uOnOff;

        public byte OnOff
        {
            get { return uOnOff; }
            set { uOnOff = value; }
        }

        private byte uBeepType;

        public byte BeepType
        {
            get { return uBeepType; }
            set { uBeepType = value; }
        }

        /// <summary>
        /// Both fields are written as whole bytes in a fixed order, OnOff first, so cData is always
        /// two bytes whatever values they hold.
        /// </summary>
        public override void pack()
        {
            bool[] wArray = new bool[BUFFER_SIZE * 8];
            int wNextPos = 0;
            Util.ConvertIntToBitArray(uOnOff, 8).CopyTo(wArray, wNextPos);
            wNextPos += 8;
            Util.ConvertIntToBitArray(uBeepType, 8).CopyTo(wArray, wNextPos);
            wNextPos += 8;

            // The scratch array is sized from BUFFER_SIZE, and copying only wNextPos bits keeps
            // the body at its true length.
            bool[] buff = new bool[wNextPos];
            Array.Copy(wArray, 0, buff, 0, wNextPos);
            cData = Util.ConvertBitArrayToByteArray(buff);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            Dictionary<byte, string> respCode = new Dictionary<byte, string>()
			{
				{0x00,"INVENTORYCODE_CMD_SUCCESS"},//命令执行正确
				{0x01,"PARAM_BEEP_STATE_INVALID"},//蜂鸣器状态错误
			};
            // Any reply that is not exactly one byte is ignored. A code outside the table sets
            // RtCode but not RtMsg.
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
