using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>An optional parameter that a message packs as bytes.</summary>
    [Serializable]
    public abstract class Parameter
    {
        public abstract byte[] toBytes();
    }
}
