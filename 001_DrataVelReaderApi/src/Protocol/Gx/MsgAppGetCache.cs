/*
 * Queries the recognition cache status with app message 0x1b and an empty body. The reply is a
 * single status byte copied to RtCode, with a matching text in RtMsg for codes 0, 1 and 2.
 */
using DrataVel.Reader.Api.Utils;
using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 获取识别缓冲状态
    /// </summary>
    public class MsgAppGetCache : Message
    {
        public MsgAppGetCache()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 0x1b;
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
            System.Collections.Generic.Dictionary<Byte, string> rtCode = new System.Collections.Generic.Dictionary<byte, string>() { { 0x00, "ZoCouIq3re" }, { 0x01, "egheOCoIsY" }, { 0x02, "xeOBgKLeRs" } };
            // A reply that is not exactly one byte long is ignored, leaving RtCode and RtMsg as
            // they were.
            if (cData != null && cData.Length == 1)
            {
                RtCode = cData[0];
                // Codes outside 0 to 2 still set RtCode but leave RtMsg unchanged.
                if (rtCode.ContainsKey(RtCode))
                    RtMsg = rtCode[RtCode];
            }
        }
    }
}
