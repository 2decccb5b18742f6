using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Initialises the GJB encryption module (PID 0x01 of MsgBaseEncryptSimGJB); it carries no
    /// data.
    /// </summary>
    [Serializable]
    public class ParamGJBSimInit : Parameter
    {
        public override byte[] toBytes()
        {
            return new byte[0];
        }
    }
}
