/*
 * Carries one received packet to event handlers. It keeps a copy of the input bytes minus the
 * first byte.
 */
using System;

namespace DrataVel.Reader.Api.DAL.Communication
{
    public class DataRecievedEventArgs : EventArgs
    {
        public readonly byte[] data;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DataRecievedEventArgs(byte[] newData)
        {
            // A one-byte input yields an empty array, and an empty input gives a negative length,
            // which throws.
            data = new byte[newData.Length - 1];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = newData[i + 1];
            }
        }
    }
}
