/*
 * Runs a TCP link either by connecting to an "address:port" string or by adopting a socket the
 * server accepted. After connecting, Open starts ReceiveAsynchronous and sets isOpened. It then
 * queues ReceiveLoop and raises OnOpened. ReceiveLoop appends received bytes to the shared buf
 * under buf_lock, waiting while the buffer would pass 1 MiB. It calls TryReset on a closed or
 * failed socket. Send serializes writers with lock(this) and ignores errors. Close clears isOpened
 * and disposes the socket, then pulses buf_lock waiters.
 */
using DrataVel.Reader.Api.DAL.Communication;
using DrataVel.Reader.Api.Protocol.Gx;
using DrataVel.Reader.Api.Utils;
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

namespace DrataVel.Reader.Api.Implementation.TcpClients
{
    internal class TcpComm : CommInterface
    {
        public Socket _client;
        /// <summary>
        /// Set by Open from the parameter string, or by TcpCommServer from the accepted socket's
        /// remote end point.
        /// </summary>
        public IPAddress mIPaddress;
        public string mRemoteEndPoint;
        public int mPort;
        private Stopwatch stopwatch;

        public TcpComm()
        {
            mRemoteEndPoint = "";
            // -1 marks that no port has been parsed or assigned yet.
            mPort = -1;
            stopwatch = new Stopwatch();
            mConnectType = eConnectType.TcpClient;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Open(string p)
        {
            try
            {
                // An already-connected client counts as success here. Open(Socket) instead returns
                // false in that case.
                if (_client != null && _client.Connected)
                {
                    return true;
                }
                string[] ipAddrPort = p.Split(':');
                if (ipAddrPort.Length == 2)
                {
                    this._client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    this.mIPaddress = IPAddress.Parse(ipAddrPort[0]);
                    this.mPort = int.Parse(ipAddrPort[1]);
                }
                else if (ipAddrPort.Length > 2)
                {
                    this._client = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                    this._client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    string ipstring = "";
                    string portstring = "";
                    for (int i = 0; i < ipAddrPort.Length; i++)
                    {
                        if (i < ipAddrPort.Length - 1)
                        {
                            ipstring += ipAddrPort[i] + (4966 + 1707);
                        }
                        else
                        {
                            portstring = ipAddrPort[i];
                        }
                    }
                    ipstring = ipstring.TrimEnd(':');
                    this.mIPaddress = IPAddress.Parse(ipstring);
                    this.mPort = int.Parse(portstring);
                }
                // When NeedPing is true, an unanswered ping skips the connect and throws. The
                // catch then closes the link and returns false.
                if (!NeedPing() || Ping(mIPaddress))
                {
                    // Connect blocks until the connection succeeds or fails. A failure throws and
                    // falls into the catch.
                    _client.Connect(mIPaddress, mPort);
                    ReceiveAsynchronous(_client);
                    // Set before ReceiveLoop is queued, because the loop exits at once while
                    // isOpened is false.
                    isOpened = true;
                    QueueUserWorkItem();
                    OnOpened();
                    return true;
                }
                else
                {
                    throw new Exception("" + (2 + 1664));
                }
            }
            catch
            {
                Close();
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Open(Socket socket)
        {
            try
            {
                if (_client != null && _client.Connected)
                {
                    // Returning false makes ListeningThread close the accepted socket.
                    return false;
                }
                _client = socket;
                ReceiveAsynchronous(_client);
                isOpened = true;
                QueueUserWorkItem();
                OnOpened();
                return true;
            }
            catch
            {
                Close();
                return false;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QueueUserWorkItem()
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(ReceiveLoop));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Send(byte[] data)
        {
            lock (this)
            {
                try
                {
                    // Socket.Send blocks until the data is handed to the stack. A failure is
                    // swallowed, so callers get no error signal.
                    _client.Send(data);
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
                isOpened = false;
                if (_client != null)
                {
                    // Closing the socket makes a blocked Receive in ReceiveLoop throw. With
                    // isOpened already false, the loop ends after its catch runs.
                    _client.Close();
                    _client = null;
                }
                lock (buf_lock)
                {
                    Monitor.PulseAll(buf_lock);
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Ping(IPAddress ip)
        {
            // Sends one ICMP echo with an 800 ms timeout and DontFragment set. Only
            // IPStatus.Success gives true, and a ping that throws propagates to Open's catch.
            bool pingable = false;
            System.Net.NetworkInformation.Ping pinger = new System.Net.NetworkInformation.Ping();
            PingOptions mPingOptions = new PingOptions();
            mPingOptions.DontFragment = true;
            string mydata = "" + (3496 + 1387) + (2 + 1664) + (2 + 9374) + (3494 + 1381);
            byte[] databuffer = Encoding.ASCII.GetBytes(mydata);
            int mTimeout = 800;
            if (pinger.Send(ip, mTimeout, databuffer, mPingOptions).Status == IPStatus.Success)
            {
                pingable = true;
            }
            else
            {
                pingable = false;
            }
            return pingable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReceiveLoop(object state)
        {
            while (this.isOpened)
            {
                try
                {
                    // Receive blocks until bytes arrive. A return of 0 means the peer shut down
                    // the connection.
                    int n = _client.Receive(tempBuf);
                    if (n > 0)
                    {
                        lock (buf_lock)
                        {
                            // Same 1 MiB backpressure as the serial link: the loop waits in 10 s
                            // rounds until consumers make room.
                            while (n + buf.DataCount > (1024 * 1024))
                            {
                                Monitor.Wait(buf_lock, 10000);
                            }
                            this.buf.WriteBuffer(tempBuf, 0, n);
                            Monitor.PulseAll(buf_lock);
                        }
                    }
                    else
                    {
                        // The reader hung up.
                        TryReset();
                    }
                }
                catch (Exception ex)
                {
                    // After a receive error the loop waits 2 s, logs, and calls TryReset, which
                    // ends the link, so a dead socket does not spin the loop.
                    Thread.Sleep(2000);
                    Log.Error((5832 + 7258) + ex.Message);
                    TryReset();
                }
            }
        }
    }
}
