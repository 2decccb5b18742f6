/*
 * Runs a serial-port link from a colon-separated parameter string, which supplies the port name,
 * baud rate, parity name, data bits and stop bits. Open configures and opens the port, sets
 * isOpened and queues ReceiveLoop on the thread pool. ReceiveLoop copies each read into the shared
 * buf under buf_lock and pulses waiting readers. It blocks while the buffer would pass 1 MiB. Send
 * serializes writes with lock(this) and drops any error. Close clears isOpened so the loop ends,
 * releases the port, and pulses buf_lock so blocked threads wake.
 */
using DrataVel.Reader.Api.DAL.Communication;
using DrataVel.Reader.Api.Implementation.SerialPorts;
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using System.Threading;

namespace DrataVel.Reader.Api.Implementation.SerialComms
{
    internal class SerialComm : CommInterface
    {
        private SafeSerialPort port;
        private int writeTimeout = 20;
        private int readTimeout = 20; 
        /// <summary>
        /// Keys are lower case; Open lowers the parity field before lookup, so "Even" and "EVEN"
        /// both match. Any other name throws, and Open catches it and returns false.
        /// </summary>
        private static readonly Dictionary<string, Parity> parityMap = new Dictionary<string, Parity>
        {
            {"even",Parity.Even},
            {"mark",Parity.Mark},
            {"none",Parity.None},
            {"odd",Parity.Odd},
            {"space",Parity.Space}
        };

        private static int bufferSize = 1024;
        private Stopwatch stopwatch;

        public SerialComm()
        {
            stopwatch = new Stopwatch();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Open(string InterfaceParameter)
        {
            try
            {
                // A non-null port means an earlier Open succeeded, so a second call returns false
                // rather than reopening.
                if (port != null)
                {
                    return false;
                }
                if (InterfaceParameter.Split(':').Length == 2)
                {
                    InterfaceParameter += (690 + 6142);
                }
                port = new SafeSerialPort();
                string[] arr = InterfaceParameter.Split(':');
                // The timeout field counts seconds and the port takes milliseconds, so 20 becomes
                // 20000 ms.
                port.WriteTimeout = writeTimeout * 1000;
                port.PortName = arr[0];
                // A missing field or non-numeric value throws here. The catch below turns that
                // into Close and a false result.
                port.BaudRate = int.Parse(arr[1]);
                port.Parity = parityMap[arr[2].ToLower()];
                port.DataBits = int.Parse(arr[3]);
                port.StopBits = (arr[4].Equals((1683 + 593)) ? StopBits.One : StopBits.OnePointFive);
                port.StopBits = arr[4].Equals((3794 + 3048)) ? StopBits.Two : port.StopBits;
                port.Open();
                // This must be set before the loop is queued, since ReceiveLoop exits as soon as
                // it sees isOpened false.
                isOpened = true;
                StartReceiving();
                OnOpened();
                return true;
            }
            catch
            {
                // Close sets port back to null, so a later Open is not refused by the non-null
                // check.
                Close();
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartReceiving()
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(ReceiveLoop));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Send(byte[] InterfaceParameter)
        {
            lock (this)
            {
                try
                {
                    port.Write(InterfaceParameter, 0, InterfaceParameter.Length);
                }
                catch
                {
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Close()
        {
            try
            {
                this.isOpened = false;
                if (port != null)
                {
                    // Only an open port is closed and released, but the field is cleared either
                    // way so Open can run again.
                    if (port.IsOpen)
                    {
                        port.Close();
                        port.ReleasePort();
                    }
                    port = null;
                }
                lock (buf_lock)
                {
                    // Wakes any thread blocked in Monitor.Wait on buf_lock, including a receive
                    // loop waiting for room, so it can see the closed state.
                    Monitor.PulseAll(buf_lock);
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Dispose()
        {
            Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReceiveLoop(object state)
        {
            this.stopwatch.Start();
            while (this.isOpened)
            {
                try
                {
                    int n = port.Read(tempBuf, 0, tempBuf.Length);
                    if (n > 0)
                    {
                        lock (buf_lock)
                        {
                            // Backpressure: with 1,048,000 bytes buffered and n = 1000, the total
                            // 1,049,000 exceeds 1,048,576. The loop waits in 10 s rounds,
                            // rechecking each time, until a consumer drains space.
                            while (n + buf.DataCount > (1024 * 1024))
                            {
                                Monitor.Wait(buf_lock, 10000);
                            }
                            buf.WriteBuffer(tempBuf, 0, n);
                            // Wakes consumers waiting on buf_lock for new data.
                            Monitor.PulseAll(buf_lock);
                        }
                    }
                }
                catch (Exception)
                {
                    // The port failed (e.g. the device was removed): the link ends.
                    TryReset();
                }
            }
        }
    }
}
