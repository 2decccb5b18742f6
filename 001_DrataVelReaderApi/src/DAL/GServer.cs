using DrataVel.Reader.Api.Implementation.TcpServers;

namespace DrataVel.Reader.Api.DAL
{
    /// <summary>
    /// Server mode: listens for readers that connect to this host and hands each one on, through
    /// OnGClientConnected, as a GClient named by its "address:port".
    /// </summary>
    public class GServer
    {
        private TcpCommServer server;

        public event delegateGClientConnected OnGClientConnected;

        /// <summary>Listens on every address of this host.</summary>
        public bool Open(int port)
        {
            return Start().StartServer(port);
        }

        public void Close()
        {
            if (server != null)
            {
                server.StopServer();
                server = null;
            }
        }

        private TcpCommServer Start()
        {
            Close();
            server = new TcpCommServer();
            server.clientConnected = comm =>
            {
                GClient client = new GClient();
                client.Attach(comm, comm.mIPaddress + ":" + comm.mPort);
                OnGClientConnected?.Invoke(client);
            };
            return server;
        }
    }
}
