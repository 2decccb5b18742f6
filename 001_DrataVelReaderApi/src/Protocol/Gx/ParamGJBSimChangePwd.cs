using System;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Changes the read/write password of the GJB encryption module (PID 0x02 of
    /// MsgBaseEncryptSimGJB): the new password's bytes, parsed from hex.
    /// </summary>
    [Serializable]
    public class ParamGJBSimChangePwd : Parameter
    {
        private string hexPassword;

        public string HexPassword
        {
            get { return hexPassword; }
            set { hexPassword = value; }
        }

        public override byte[] toBytes()
        {
            if (string.IsNullOrEmpty(hexPassword))
                return new byte[0];
            return Util.ConvertHexStringToByteArray(hexPassword);
        }
    }
}
