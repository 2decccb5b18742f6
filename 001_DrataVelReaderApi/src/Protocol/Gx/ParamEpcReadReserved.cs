using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Reads the Reserved memory with each EPC: a 16-bit word start then an 8-bit length in words,
    /// laid out as ParamEpcBlock.
    /// </summary>
    [Serializable]
    public class ParamEpcReadReserved : ParamEpcBlock
    {
    }
}
