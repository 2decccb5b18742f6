/*
 * Decodes the reply to the test-authentication command. A payload of one byte is stored as
 * AuthType. RtCode is then set to 0 whatever that byte is, so RtMsg always takes the 0x00 text
 * from the table. Payloads of other lengths change nothing.
 */
using DrataVel.Reader.Api.Utils;
using System.Collections.Generic;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 测试认证命令返回信息
    /// </summary>
    public class LogTestAuth : Message
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LogTestAuth()
        {
        }

        private byte mytype;
        /// <summary>
        /// 验证类型，1触发，2脱离触发
        /// </summary>
        public byte AuthType
        {
            get
            {
                return mytype;
            }
            set
            {
                mytype=value;
            }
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
                    {0x00,"成功" },
                    {0x01,"失败"},
                    {0x02,"失败" }
                };
                // Reached only for exactly one byte; longer payloads leave AuthType, RtCode and
                // RtMsg as they were.
                if (cData != null && cData.Length == 1)
                {
                    mytype = cData[0];
                   
                    // RtCode is fixed at 0 here instead of being read from the payload, so the
                    // lookup below always finds the 0x00 entry.
                    RtCode = 0;
                    if (t.ContainsKey(RtCode))
                    {
                        RtMsg = t[RtCode];
                    }
                }
               
            }
        }
    }
}
