/*
 * Builds the restore-defaults command, app message 20. Its body is the 32-bit CheckCode alone,
 * which the constructor presets and the property can override. ackUnpack accepts only a one-byte
 * reply and maps it to a return code and message.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections.Generic;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppRestoreDefault : Message
    {
        public MsgAppRestoreDefault()
        {
            // This is the default value; pack sends whatever CheckCode holds at the time it is
            // called.
            uCheckCode = 1520805210;
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 20;
                w = 0;
            }
            catch { }
        }

        private UInt32 uCheckCode;
        /// <summary>
        /// 读写器恢复默认校验码
        /// </summary>
        public UInt32 CheckCode
        {
            get { return uCheckCode; }
            set { uCheckCode = value; }
        }

        public override void pack()
        {
            bool[] wArray = new bool[8 * BUFFER_SIZE];
            int wNextPos = 0;
            // The body is always exactly 32 bits, so cData is four bytes regardless of the code's
            // value.
            Util.ConvertIntToBitArray(uCheckCode, 32).CopyTo(wArray, wNextPos);
            wNextPos += 32;

            bool[] buff = new bool[wNextPos];
            Array.Copy(wArray, 0, buff, 0, wNextPos);
            cData = Util.ConvertBitArrayToByteArray(buff);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            Dictionary<byte, string> respCode = new Dictionary<byte, string>()
			{
				{0x00,"RESTORE_DEFAULT_CMD_SUCCESS"},//命令执行正确
				{0x01,"RESTORE_DEFAULT_CMD_FAILURE"},//命令执行错误
			};

            // Replies of any length other than one byte are ignored, leaving RtCode and RtMsg
            // unchanged. A code missing from the table sets RtCode alone.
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
