/*
 * Accepts incoming reader connections and hands each one to the clientConnected handler as a ready
 * TcpComm. StartServer binds a socket to any IPv4 address, any IPv6 address, or a given IPv4
 * address. It listens with the shared backlog and queues ListeningThread. That thread accepts in a
 * loop while isListening holds. Each socket is wrapped in a TcpComm marked TcpServer and opened,
 * its remote address and port are recorded, and the handler is raised on a thread-pool thread.
 * StopServer clears isListening and closes the socket, which ends the accept loop.
 */
using DrataVel.Reader.Api.DAL.Communication;
using DrataVel.Reader.Api.Implementation.TcpClients;
using DrataVel.Reader.Api.Protocol.Gx;
using DrataVel.Reader.Api.Utils;
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;

namespace DrataVel.Reader.Api.Implementation.TcpServers
{
    class TcpCommServer
    {
        private Socket serverSocket;
        public bool isListening;
        public bool ip6mode;
        public IPAddress localIPAddress;
        public int localPort;
        /// <summary>
        /// Set to 100 by the static constructor and shared by every instance when it calls Listen.
        /// </summary>
        public static int tcpBacklog;
        public InternalDelegates.ServerClientConnectedHandler clientConnected;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TcpCommServer()
        {
            // Default only; both StartServer overloads overwrite it with their port argument.
            localPort = 8160;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TcpCommServer(bool iPv6Listen)
            : this()
        {
            ip6mode = iPv6Listen;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RaiseClientConnected(TcpComm client)
        {
            try
            {
                if (clientConnected != null)
                {
                    // The handler runs on a pool thread, so a slow handler does not hold up
                    // Accept. Its exceptions are not caught by this try, which only covers
                    // queueing.
                    ThreadPool.QueueUserWorkItem((object state) => clientConnected(client));
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool StartServer(int p)
        {
            // A second start while a socket exists returns false and leaves the running server
            // untouched.
            if (serverSocket != null)
            {
                return false;
            }
            // Must be true before BeginListen, since ListeningThread exits when it reads false.
            isListening = true;
            try
            {
                if (this.ip6mode)
                {
                    this.localPort = p;
                    this.serverSocket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                    this.serverSocket.Bind(new IPEndPoint(IPAddress.IPv6Any, this.localPort));
                }

                else
                {
                    this.localPort = p;
                    // Binds every local IPv4 interface on the given port.
                    this.localIPAddress = new IPAddress(new byte[] { 0, 0, 0, 0 });
                    this.serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    this.serverSocket.Bind(new IPEndPoint(this.localIPAddress, this.localPort));
                }
                this.serverSocket.Listen(tcpBacklog);
                BeginListen();
                return true;
            }
            catch
            {
            }
            // On any bind or listen failure, StopServer resets isListening and the socket so a
            // later start can try again.
            StopServer();
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool StartServer(string p, int portNumber)
        {
            if (serverSocket != null)
            {
                return false;
            }
            isListening = true;
            try
            {
                this.localPort = portNumber;
                this.localIPAddress = IPAddress.Parse(p);
                // This overload always makes an IPv4 socket and ignores ip6mode. An IPv6 address
                // makes Bind throw, so the method returns false.
                this.serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                this.serverSocket.Bind(new IPEndPoint(localIPAddress, localPort));
                this.serverSocket.Listen(tcpBacklog);
                BeginListen();
                return true;
            }
            catch
            {
            }
            StopServer();
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BeginListen()
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(ListeningThread));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StopServer()
        {
            try
            {
                isListening = false;
                if (serverSocket != null)
                {
                    serverSocket.Close();
                    serverSocket = null;
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Close()
        {
            StopServer();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static TcpCommServer()
        {
            tcpBacklog = 100;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ListeningThread(object state)
        {
            while (isListening)
            {
                try
                {
                    // Accept blocks until a client arrives. Closing serverSocket makes it throw,
                    // and the catch logs that.
                    Socket socket = this.serverSocket.Accept();
                    TcpComm client = new TcpComm();
                    // Marked before Open so the connection type is set before OnOpened runs.
                    client.mConnectType = eConnectType.TcpServer;
                    if (client.Open(socket))
                    {
                        // Address and port are filled only after a successful Open and before the
                        // handler is raised.
                        IPEndPoint address = (IPEndPoint)socket.RemoteEndPoint;
                        client.mIPaddress = address.Address;
                        client.mPort = address.Port;
                        RaiseClientConnected(client);
                    }
                    else
                    {
                        // A failed Open leaves neither the socket nor the wrapper in use, so both
                        // are closed.
                        socket.Close();
                        client.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and the loop keeps accepting while isListening holds.
                    // After StopServer the flag is false, so the loop ends.
                    Log.Error((1916 + 5100) + ex.Message);
                }
            }
        }
    }
}
