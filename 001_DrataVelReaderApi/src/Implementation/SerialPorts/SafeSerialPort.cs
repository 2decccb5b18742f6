/*
 * Extends SerialPort so that releasing it closes the underlying stream only when the port name
 * still appears in the system's port list. Errors from that close are swallowed.
 */
using System;
using System.IO.Ports;
using System.Runtime.CompilerServices;

namespace DrataVel.Reader.Api.Implementation.SerialPorts
{
    internal class SafeSerialPort : SerialPort
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReleasePort()
        {
            foreach (string name in SerialPort.GetPortNames())
            {
                if (PortName.Equals(name))
                {
                    // The port is still present, so its stream is closed.
                    Dispose(true);
                    return;
                }
            }
            // The overridden Dispose acts only when disposing is true, so this call closes
            // nothing.
            Dispose(false);
            return;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    BaseStream.Close();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
