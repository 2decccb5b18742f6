/*
 * Requests the alarm output settings with app message 0x24 and an empty body, and reads the reply
 * into GpoIndex and KeepTime. ackUnpack takes byte 0 as the GPO number and the next 16 bits as the
 * hold time, sharing one bit position between the reads. It then sets RtCode to 0.
 */
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 获取告警输出设置
    /// </summary>
    public class MsgAppGetAlarmPerform : Message
    {
        #region 属性
        private byte _gpoIndex;
        /// <summary>
        /// GPO编号
        /// </summary>
        public byte GpoIndex
        {
            get { return _gpoIndex; }
            set { _gpoIndex = value; }
        }
        private ushort _keepTime;
        /// <summary>
        /// GPO保持时间
        /// </summary>
        public ushort KeepTime
        {
            get { return _keepTime; }
            set { _keepTime = value; }
        }
        #endregion
        public MsgAppGetAlarmPerform()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 0x24;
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
                // After the 8-bit index read, pos is 8, so the 16-bit hold time comes from bytes 1
                // and 2.
                int pos = 0;
                System.Collections.BitArray ba = Util.ConvertByteArrayToBitArray(cData);
                _gpoIndex = (byte)Util.CalculateVal(ref ba, ref pos, 8);
                _keepTime = (ushort)Util.CalculateVal(ref ba, ref pos, 16);
                // Set to 0 for any non-empty reply.
                RtCode = 0x00;
            }
        }
    }
}
