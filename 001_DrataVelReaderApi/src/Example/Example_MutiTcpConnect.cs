/*
 * Example that opens a TCP connection to each address in a fixed list and keeps connected clients
 * in a dictionary keyed by the address string. A running count tracks successful opens minus
 * disconnects. For each connected reader it queries reader info synchronously, then attaches
 * shared tag handlers and a disconnect handler that closes and removes that client. The dictionary
 * and count are shared between the connect loop and the disconnect handlers, and both sides lock
 * on the dictionary. CreateConnections ends by waiting for a key, which keeps the connections open
 * while events are printed.
 */
using System;
using System.Collections.Generic;

using DrataVel.Reader.Api.Utils;
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Protocol.Gx;


namespace DrataVel.Reader.Api.Example
{
    /// <summary>
    /// 如果需要建立多路TCP连接，可参考此示例
    /// </summary>
    public class Example_MutiTcpConnect
    {

        // 需要连接的TCP阅读器IP地址列表
        static List<string> IpPortList = new List<string>() { "192.168.1.190:6000", "192.168.1.191:6000", "192.168.1.192:6000", "192.168.1.193:6000" };
        //保存建立的连接列表
        static Dictionary<string,GClient> dicClients = new Dictionary<string,GClient>();
        //统计本次程序启动后，生成了多少个有效的socket连接
        static int ValidLength = 0;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void CreateConnections()
        {
            foreach (string strAddr in IpPortList)
            {
                // Null or empty entries in the address list are skipped without creating a client.
                if (string.IsNullOrEmpty(strAddr)) continue;

                GClient fc = new GClient();
                Protocol.Gx.eConnectionAttemptEventStatusType status;
                // A failed open only prints a message. The loop moves on to the next address, and
                // no client is stored.
                if (fc.OpenTcp(strAddr, 3000, out status))
                {
                    // A duplicate address replaces the old client, which is closed first so its
                    // socket is released. The dictionary and count are shared with the disconnect
                    // handler, so both take the lock.
                    lock (dicClients)
                    {
                        if (!dicClients.ContainsKey(strAddr))
                        {
                            dicClients.Add(strAddr, fc);
                        }
                        else
                        {
                            dicClients[strAddr].Close();
                            dicClients[strAddr] = fc;
                        }
                        // The count goes up on every successful open, including one that replaces
                        // a client already stored under the same address.
                        ValidLength++;
                    }
                    Console.WriteLine("建立连接：" + strAddr + "\t 当前连接数：" + ValidLength.ToString() + "\r\n");

                    {//获取读写器的信息
                        MsgAppGetReaderInfo appGetReaderInfoMsg = new MsgAppGetReaderInfo();
                        // The send is synchronous, so RtCode and Imei can be read right after it
                        // returns, with 0 treated as success.
                        fc.SendSynMsg(appGetReaderInfoMsg);
                        if (appGetReaderInfoMsg.RtCode == 0)
                        {
                            Console.WriteLine("reader's IMEI:" + appGetReaderInfoMsg.Imei + "\r\n");
                        }
                        else
                        {
                            Console.WriteLine("Not Found ReaderInfo[" + strAddr + "] \r\n");
                        }
                    }
                    //以下可共享处理函数，也可以每个连接都各自处理
                    fc.OnEncapedTagEpcLog += new delegateEncapedTagEpcLog(OnEncapedTagEpcLog);
                    fc.OnEncapedTagEpcOver += new delegateEncapedTagEpcOver(OnEncapedTagEpcOver);
                    // The handler uses name as the dictionary key, so name must equal the address
                    // the client was added under. Otherwise the indexer throws
                    // KeyNotFoundException.
                    fc.OnTcpDisconnected += delegate(String name)
                    {
                        // Runs on whichever thread raises the disconnect, while the loop may still
                        // be adding entries, so it takes the dictionary's lock.
                        lock (dicClients)
                        {
                            ValidLength--;
                            Console.WriteLine("连接丢失：" + name + "\t 当前连接数：" + ValidLength.ToString() + "\r\n");
                            // The client is closed before it is removed, so its connection is
                            // released while the dictionary still refers to it.
                            dicClients[name].Close();
                            dicClients.Remove(name);
                        }
                    };
                }
                else
                {
                    //创建socket失败，仅显示提示
                    Console.WriteLine("[连接失败]" + strAddr + "\t 当前连接数：" + ValidLength.ToString() + "\r\n");
                }
            }
            // The method blocks here until a key is pressed. Until then the stored clients keep
            // raising tag and disconnect events.
            Console.ReadKey();
        }

        /// <summary>
        /// 数据返回函数
        /// </summary>
        /// <param name="msg">返回的标签数据</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void OnEncapedTagEpcLog(EncapedLogBaseEpcInfo msg)
        {
            // All clients share this handler. msg.reader is printed first, so lines from different
            // readers can be told apart, and only reports with Result 0 are shown.
            if (null != msg && msg.logBaseEpcInfo.Result == 0)
            {
                Console.WriteLine(msg.reader + "-AntId:" + msg.logBaseEpcInfo.AntId.ToString() + ":Epc=" + msg.logBaseEpcInfo.Epc + ";Tid=" + msg.logBaseEpcInfo.Tid);
            }
            
        }

        /// <summary>
        /// 盘存结束返回函数
        /// </summary>
        /// <param name="msg">盘存结束返回数据</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void OnEncapedTagEpcOver(EncapedLogBaseEpcOver msg)
        {
            // Every connection's inventory end prints the same line, so the output does not show
            // which reader finished.
            if (null != msg)
            {
                Console.WriteLine("End Of This Inventory.");
            }
        }

    }
}
