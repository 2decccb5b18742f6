using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Asks the GJB encryption module for a tag password (PID 0x03 of MsgBaseEncryptSimGJB); it
    /// carries no data, as ParamGJBSimInit, and the reply holds the four password bytes.
    /// </summary>
    [Serializable]
    public class ParamGJBSimMakeTagPwd : ParamGJBSimInit
    {
    }
}
