using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Stops the reader's current operation. No payload; the one-byte reply is the result code.
    /// </summary>
    [Serializable]
    public class MsgBaseStop : Message
    {
        public MsgBaseStop()
        {
            msgType = new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
            msgType.msgId = (byte)eBaseMid.Stop;
            w = 0;
        }

        public override void pack()
        {
            cData = new byte[0];
            w = 0;
        }

        public override void ackUnpack()
        {
            if (cData != null && cData.Length == 1)
            {
                RtCode = cData[0];
            }
        }
    }
}
