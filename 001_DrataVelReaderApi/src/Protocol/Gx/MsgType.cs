using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>A message's category (four binary digits, EnumG.MSG_TYPE_BIT_*) and id.</summary>
    [Serializable]
    public class MsgType
    {
        public string mt_8_11;

        public byte msgId;
    }
}
