using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Data for the GJB encryption module to decrypt (PID 0x05 of MsgBaseEncryptSimGJB), laid out
    /// as ParamGJBSimEcrypt.
    /// </summary>
    [Serializable]
    public class ParamGJBSimDecrypt : ParamGJBSimEcrypt
    {
    }
}
