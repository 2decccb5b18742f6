using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Data for the GJB encryption module to encrypt (PID 0x04 of MsgBaseEncryptSimGJB), sent as
    /// they are.
    /// </summary>
    [Serializable]
    public class ParamGJBSimEcrypt : Parameter
    {
        private byte[] data;

        public byte[] Data
        {
            get { return data; }
            set { data = value; }
        }

        public override byte[] toBytes()
        {
            return data ?? new byte[0];
        }
    }
}
