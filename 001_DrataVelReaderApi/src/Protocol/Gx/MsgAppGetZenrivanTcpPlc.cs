/*
 * Requests the PLC server switch state with app message 0x48 and an empty body, and reads OnOff
 * and ReadTimeout from the reply. ackUnpack takes byte 0 as the switch state and the next 16 bits
 * as the read timeout, then sets RtCode to 0.
 */
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 获取PLC服务器开关状态
    /// </summary>
    public class MsgAppGetZenrivanTcpPlc : Message
    {
        #region 属性
        private byte _onOff;
        /// <summary>
        /// 开关状态
        /// </summary>
        public byte OnOff
        {
            get { return _onOff; }
            set { _onOff = value; }
        }
        private ushort _readTimeout;
        /// <summary>
        /// 读超时
        /// </summary>
        public ushort ReadTimeout
        {
            get { return _readTimeout; }
            set { _readTimeout = value; }
        }
        #endregion
        public MsgAppGetZenrivanTcpPlc()
        {
            // ReadTimeout reads 0xFFFF until ackUnpack stores a value from a reply.
            _readTimeout = 0xFFFF;
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 0x48;
                w = 0;
            }
            catch
            {
            }
        }
        public override void pack()
        {
        }
        public override void ackUnpack()
        {
            if (cData != null && cData.Length > 0)
            {
                int pos = 0;
                System.Collections.BitArray ba = Util.ConvertByteArrayToBitArray(cData);
                // This 8-bit read moves pos to 8, so the timeout comes from bytes 1 and 2.
                _onOff = (byte)Util.CalculateVal(ref ba, ref pos, 8);
                _readTimeout = (ushort)Util.CalculateVal(ref ba, ref pos, 16);
                // Set to 0 for any non-empty reply.
                RtCode = 0x00;
            }
        }
    }
}
