/*
 * Decodes an end-of-inventory notice whose payload is one status byte, storing it in RtCode and,
 * for codes 0x00 to 0x02, a matching text in RtMsg.
 */
using System;
using System.Collections.Generic;

using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class LogBase6bOver : Message
    {
        public LogBase6bOver()
        {

        }


        public override void ackUnpack()
        {
            if ((null != cData) && 0 != cData.Length)
            {
                Dictionary<byte, String> ret = new Dictionary<byte, String>()
                    {
                        { 0x00, "Inventory is over"},
                        { 0x01, "Reader is disconnected"},
                        { 0x02, "Inventory is stopped"}
                    };

                // Payloads of any length other than one byte set neither RtCode nor RtMsg; a byte
                // outside the map sets RtCode and leaves RtMsg as it was.
                if ((null != cData) && (1 == cData.Length))
                {
                    this.RtCode = cData[0];
                    if (ret.ContainsKey(this.RtCode))
                    {
                        this.RtMsg = ret[this.RtCode];
                    }
                }
            }
        }
    }
}
