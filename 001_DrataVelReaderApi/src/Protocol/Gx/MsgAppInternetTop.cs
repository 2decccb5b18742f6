using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Class implement: 
    /// MsgAppInternetTop   1.13.4.49. Stop appliance receive data
    /// </summary>
    public class MsgAppInternetTop : Message
    {
        // 49. Stop appliance receive data

        public MsgAppInternetTop()
        {
            try
            {
                // An app command with id 82; the device matches the request by this
                // id, so it must not change.
                msgType = new MsgType();
				msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 82;
                w = 0;
            }
            catch { }
        }

        #region Members
        private byte _AdpIndex;
        /// <summary> 适配器索引 </summary> 
        public byte AdpIndex
        {
            get { return _AdpIndex; }
            set { _AdpIndex = value; }
        }
        #endregion

        #region implementation

        /// <summary>
        /// send 
        /// </summary>
        public override void pack()
        {
            bool[] bits = new bool[Message.BUFFER_SIZE * 8];
            // the current bit index
            int index = 0;

            // The body is a single byte, the adapter index, so a packed message is always one byte
            // long.
            Util.ConvertIntToBitArray(_AdpIndex, 8).CopyTo(bits, index);
            index += 8;

            bool[] tmp = new bool[index];
            Array.Copy(bits, 0, tmp, 0, index);

            // Only the bits actually written are converted, so w equals the body length rather
            // than the buffer size.
            cData = Util.ConvertBitArrayToByteArray(tmp);
            this.w = cData.Length;
        }

        /// <summary>
        /// receive
        /// </summary>
        public override void ackUnpack()
        {
            Dictionary<byte, string> rtMsgDict = new Dictionary<byte, string>()
            {
                {0x00, "set_successful"},
                {0x01, "unsupported_features"}
            };

            // Any reply that is not exactly one byte is ignored and leaves RtCode and RtMsg
            // untouched.
            if (cData != null && cData.Length == 1)
            {
                RtCode = cData[0];
                // A code outside the table keeps RtCode but leaves RtMsg at whatever it held
                // before.
                if (rtMsgDict.ContainsKey(RtCode))
                {
                    RtMsg = rtMsgDict[RtCode];
                }
            }
        }

        #endregion
    }
}
