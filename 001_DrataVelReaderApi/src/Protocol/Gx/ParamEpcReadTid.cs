using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Reads the TID with each EPC: a mode byte (eParamTidMode) then a length byte in words.
    /// </summary>
    [Serializable]
    public class ParamEpcReadTid : Parameter
    {
        private byte mode;
        private byte len;

        public byte Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        public byte Len
        {
            get { return len; }
            set { len = value; }
        }

        public override byte[] toBytes()
        {
            return new byte[] { mode, len };
        }
    }
}
