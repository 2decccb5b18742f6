/*
 * Decodes the TL end reply. A one-byte payload is stored in RtCode, and for codes 0x00 to 0x02
 * RtMsg gets the matching Chinese status text from a fixed table.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections.Generic;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// TL日志结束
    /// </summary>
    [Serializable]
    public class LogBaseTlOver : Message
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LogBaseTlOver()
        {

        }

        /// <summary>
        /// 解包
        /// </summary>
        public override void ackUnpack()
        {
            if (cData != null && cData.Length != 0)
            {
                Dictionary<byte, string> t = new Dictionary<byte, string>()
                {
                    {0x00,"扫描EPC取消/完成" },
                    {0x01,"成功"},
                    {0x02,"频道不支持" }
                };
                // Payloads longer than one byte leave RtCode and RtMsg unchanged; null and empty
                // data are already excluded by the outer test.
                if (cData != null && cData.Length == 1)
                {
                    RtCode = cData[0];
                    // Codes beyond the table change only RtCode.
                    if (t.ContainsKey(RtCode))
                    {
                        RtMsg = t[RtCode];
                    }
                }
            }
        }
    }
}
