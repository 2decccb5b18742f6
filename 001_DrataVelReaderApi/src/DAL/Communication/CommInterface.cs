using System;
using System.Net.Sockets;
using System.Threading;
using DrataVel.Reader.Api.Protocol.Gx;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.DAL.Communication
{
    /// <summary>
    /// A link to a reader. The transport's receive loop writes what arrives into buf; once the
    /// link is open, a second thread takes whole frames out of buf and hands each on through
    /// OnMessageReceived.
    /// </summary>
    internal abstract class CommInterface : IDisposable
    {
        public eConnectType mConnectType = eConnectType.Unkonw;
        public volatile bool isOpened;
        public readonly object buf_lock = new object();
        public readonly ReceiveBuffer buf = new ReceiveBuffer();
        public byte[] tempBuf = new byte[4096];

        public event delegateMessageReceived OnMessageReceived;
        public event delegateDisconnected OnConnectionLost;

        public abstract bool Open(string p);

        public virtual bool Open(Socket socket)
        {
            return false;
        }

        public abstract void Send(byte[] data);

        public abstract void Close();

        public virtual void Dispose()
        {
            Close();
        }

        /// <summary>Keep-alive probes let a reader that vanished without hanging up be noticed.</summary>
        protected void ReceiveAsynchronous(Socket socket)
        {
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
        }

        /// <summary>An unreachable host fails in Connect itself, so no ping comes first.</summary>
        protected bool NeedPing()
        {
            return false;
        }

        /// <summary>Starts taking frames out of buf.</summary>
        protected void OnOpened()
        {
            new Thread(ReadFrames) { IsBackground = true }.Start();
        }

        /// <summary>Ends a link the reader has dropped and tells the owner.</summary>
        protected void TryReset()
        {
            Close();
            if (OnConnectionLost != null)
                OnConnectionLost();
        }

        private void ReadFrames()
        {
            while (isOpened)
            {
                Message msg = null;
                lock (buf_lock)
                {
                    if (OnMessageReceived == null)
                    {
                        // Frames stay in buf until someone listens, so reports sent the moment the
                        // link opens are kept.
                        Monitor.Wait(buf_lock, 50);
                        continue;
                    }
                    MsgType type;
                    bool report;
                    byte[] data;
                    int used = Message.unpackFrame(buf.Data, buf.DataCount, out type, out report, out data);
                    buf.ReadBuffer(used);
                    Monitor.PulseAll(buf_lock);
                    if (type == null)
                        Monitor.Wait(buf_lock, 500);
                    else
                        msg = new Message { msgType = type, isReport = report, cData = data, w = data.Length };
                }
                if (msg != null && OnMessageReceived != null)
                {
                    try
                    {
                        OnMessageReceived(msg);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.Message);
                    }
                }
            }
        }
    }

    /// <summary>Bytes received and not yet taken as frames, oldest first.</summary>
    internal class ReceiveBuffer
    {
        public byte[] Data = new byte[8192];
        public int DataCount;

        public void WriteBuffer(byte[] data, int offset, int count)
        {
            if (DataCount + count > Data.Length)
                Array.Resize(ref Data, Math.Max(Data.Length * 2, DataCount + count));
            Array.Copy(data, offset, Data, DataCount, count);
            DataCount += count;
        }

        /// <summary>Drops the first count bytes.</summary>
        public void ReadBuffer(int count)
        {
            Array.Copy(Data, count, Data, 0, DataCount - count);
            DataCount -= count;
        }
    }
}
