using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Reads the Userdata memory with each EPC: a 16-bit word start then an 8-bit length in words,
    /// laid out as ParamEpcBlock.
    /// </summary>
    [Serializable]
    public class ParamEpcReadUserdata : ParamEpcBlock
    {
    }
}
