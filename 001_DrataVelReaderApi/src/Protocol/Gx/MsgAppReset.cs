/*
 * Defines app message 15, which has no fields of its own; pack comes from Message and the reply is
 * ignored.
 */
using DrataVel.Reader.Api.Utils;
namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppReset : Message
    {
        public MsgAppReset()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 15;
                w = 0;
            }
            catch { }
        }

        /// <summary>
        /// Empty, so RtCode and RtMsg keep whatever they held before.
        /// </summary>
        public override void ackUnpack()
        {
        }
    }
}
