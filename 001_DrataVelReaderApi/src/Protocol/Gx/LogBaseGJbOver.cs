/*
 * Turns the one-byte end-of-read status into RtCode and, for codes 0 to 2, a text in RtMsg.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class LogBaseGJbOver : Message
    {

        public LogBaseGJbOver()
        {
        }

        public override void ackUnpack()
        {
            // Codes 0, 1 and 2: reading stopped by a stop command, by reaching the preset tag
            // count, or by reaching the preset run time.
            Dictionary<byte, string> dic = new Dictionary<byte, string>
                {
                  {
                    0x00,
                     "TransState_Bit0:读标签结束，未达到预设标签总数也没有达到预设执行时间，是因为执行关闭命令"
                  }, {
                    0x01,
                     "TransState_Bit1:读标签结束，达到预设标签总数"
                  }, {
                    0x02,
                     "TransState_Bit2:读标签结束，达到预设执行时间"
                  }};
            // Any other frame length leaves RtCode and RtMsg unchanged; a code above 2 sets RtCode
            // only.
            if (cData != null && cData.Length == 1)
            {
                RtCode = cData[0];
                if (dic.ContainsKey(RtCode))
                {
                    RtMsg = dic[RtCode];
                }
                return;
            }
        }
    }
}
