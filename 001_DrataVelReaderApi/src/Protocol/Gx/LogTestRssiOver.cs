using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Sent when an RSSI test (LogTestRssiDetection) ends; its one-byte payload is the result code.
    /// </summary>
    [Serializable]
    public class LogTestRssiOver : Message
    {
        public override void ackUnpack()
        {
            if (cData != null && cData.Length == 1)
            {
                RtCode = cData[0];
            }
        }
    }
}
