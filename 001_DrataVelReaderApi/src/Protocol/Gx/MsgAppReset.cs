using DrataVel.Reader.Api.Utils;
namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Reset command, message id 15, with an empty body; the reply carries nothing to decode.
    /// </summary>
    public class MsgAppReset : Message
    {
        public MsgAppReset()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = (byte)MessageType.MT_ALL_AUTH;
                msgType.msgId = 15;
                w = 0;
            }
            catch { }
        }

        public override void ackUnpack()
        {
        }
    }
}
