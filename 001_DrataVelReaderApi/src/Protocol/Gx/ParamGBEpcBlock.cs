using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// The EPC (product code) block of a GB or GJB tag: a 16-bit word start then an 8-bit length in
    /// words, laid out as ParamEpcBlock.
    /// </summary>
    [Serializable]
    public class ParamGBEpcBlock : ParamEpcBlock
    {
    }
}
