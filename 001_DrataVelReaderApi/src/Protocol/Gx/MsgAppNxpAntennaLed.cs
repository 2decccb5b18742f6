/*
 * Builds the body of an antenna LED command and reads its reply, using the same layout as the 4G
 * notice. The LED state byte, exposed as RwType, is always written. Only state 0x01 adds a fixed
 * 0x01 byte plus OnOff. ackUnpack maps the first reply byte to RtCode and RtMsg and, for replies
 * of at least three bytes, takes OnOff from the third byte.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Collections.Generic;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Antenna LED command, app message 73; RwType holds the LED state byte.
    /// </summary>
    public class MsgAppNxpAntennaLed : Message
    {
        public MsgAppNxpAntennaLed()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 73;
                w = 0;
            }
            catch { }
        }

        private Byte uNxpLedState;
        /// <summary>
        /// NXP LED状态
        /// </summary>
        public Byte RwType
        {
            get { return uNxpLedState; }
            set { uNxpLedState = value; }
        }

        private Byte uOnOff;
        /// <summary>
        /// 仅当 RwType = 0x01 时有此参数给出。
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
            Util.ConvertIntToBitArray(uNxpLedState, 8).CopyTo(wArray, wNextPos);
            wNextPos += 8;

            // State 0x01 packs three bytes: the state, the fixed 0x01 and OnOff. Any other state
            // packs just the one state byte, whatever OnOff holds.
            if (0x01 == uNxpLedState)
            {
                Util.ConvertIntToBitArray(0x01, 8).CopyTo(wArray, wNextPos);
                wNextPos += 8;
                Util.ConvertIntToBitArray(uOnOff, 8).CopyTo(wArray, wNextPos);
                wNextPos += 8;
            }

            // Only the written bits are kept, so the length of cData follows the branch taken
            // above.
            bool[] buff = new bool[wNextPos];
            Array.Copy(wArray, 0, buff, 0, wNextPos);
            cData = Util.ConvertBitArrayToByteArray(buff);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            Dictionary<byte, string> respCode = new Dictionary<byte, string>()
			{
				{0x00,"NXP_LED_CMD_SUCCESS"},//命令执行正确
				{0x01,"NXP_LED_CMD_FAILURE"},//命令执行错误
			};

            if (cData != null && cData.Length != 0)
            {
                this.RtCode = cData[0];
                // An unknown code still sets RtCode but leaves RtMsg untouched.
                if (respCode.ContainsKey(this.RtCode))
                {
                    this.RtMsg = respCode[this.RtCode];
                }
                if (cData.Length >= 3)
                {
                    int beginPos = 0;
                    BitArray wArray = Util.ConvertByteArrayToBitArray(cData);

                    // Byte 0 is the return code and byte 1 is read and dropped. OnOff is
                    // overwritten from byte 2 only when the reply is long enough.
                    beginPos += 8;
                    Util.CalculateVal(ref wArray, ref beginPos, 8);
                    uOnOff = (byte)Util.CalculateVal(ref wArray, ref beginPos, 8);
                }
            }
        }
    }
}
