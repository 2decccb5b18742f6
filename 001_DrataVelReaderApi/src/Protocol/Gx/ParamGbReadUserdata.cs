using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Reads the user data of each GB tag: a 16-bit word start then an 8-bit length in words, laid
    /// out as ParamEpcBlock.
    /// </summary>
    [Serializable]
    public class ParamGbReadUserdata : ParamEpcBlock
    {
    }
}
