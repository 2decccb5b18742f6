/*
 * Connects over serial and runs one timed EPC inventory on antenna 0x03 through InventoryEpcLoop.
 * That method stops the reader, starts an inventory that also reads TID, and waits on lockObj
 * until a tag arrives or the timeout passes. It then stops the reader again and returns the EPCs
 * it has collected. The static epcList and lockObj are shared with the tag callback, which adds
 * each new EPC and pulses the waiting thread.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Protocol.Gx;
using System.Threading;

namespace DrataVel.Reader.Api.Example
{
    internal static class ExampleInventoryEpcLoop { 
            private static object lockObj = new object();
            /// <summary>
            /// Stays null until InventoryEpcLoop first runs, and the tag callback checks for null.
            /// Tags reported before that call are therefore not recorded.
            /// </summary>
            private static List<String> epcList = null;

            private static void Run()
            {
                GClient client = new GClient();
                eConnectionAttemptEventStatusType status;
                //串口连接
                if (client.OpenSerial("COM7:115200", 3000, out status))
                {
                    client.OnEncapedTagEpcLog += OnEncapedTagEpcLog;
                    client.OnEncapedTagEpcOver += OnEncapedTagEpcOver;

                    Console.WriteLine("EPC循环测试-上次返回之后后再次发起");
                    Console.ReadKey();

                    Console.WriteLine("Press any key to stop run");
                    // Example: antenna 0x03 with delayTime 5000. If no tag is read, the call
                    // returns after about 5000 ms with an empty list.
                    List<String> epcs = InventoryEpcLoop(client, 0x03, 5000);
                    if (epcs != null)
                    {
                        Console.WriteLine("loop over recv tag count" + epcs.Count);
                    }

                    Console.ReadKey();
                    client.Close();
                }
                else
                {
                    Console.WriteLine("connect fail.");
                }

                Console.ReadKey();
            }

        //循环盘存
        public static List<String> InventoryEpcLoop(GClient client, uint antenna, int delayTime)
        {
            // A new list on every call. The tag handler adds to it, and the method returns whatever
            // it holds after the wait.
            epcList = new List<String>();

            //停止设备盘存  
            MsgBaseStop msg = new MsgBaseStop();
            // Sends a stop first, so any inventory that is already running ends before the new one
            // is configured.
            client.SendUnsynMsg(msg);

            //Message pro initialize.
            MsgBaseInventoryEpc msgBaseInventoryEpc = new MsgBaseInventoryEpc();
            msgBaseInventoryEpc.AntennaEnable = antenna;
            msgBaseInventoryEpc.InventoryMode = 1;
            // Asks for TID data with each EPC, using Mode 0 and Len 6 as set here.
            msgBaseInventoryEpc.ReadTid = new ParamEpcReadTid();
            msgBaseInventoryEpc.ReadTid.Mode = 0;
            msgBaseInventoryEpc.ReadTid.Len = 6;

            //开始设备盘存  
            client.SendUnsynMsg(msgBaseInventoryEpc);

            try
            {
                lock (lockObj)
                {
                    // The count is checked inside the lock. If a tag was already added and pulsed
                    // before this point, the method skips the wait instead of blocking for the
                    // full timeout.
                    if (epcList.Count == 0)
                    {
                        // Returns on the first pulse, which comes from any successful read, or
                        // after delayTime ms. The return value that tells these two cases apart is
                        // not used.
                        System.Threading.Monitor.Wait(lockObj, delayTime);
                    }
                }
            }
            catch (Exception)
            {

            }

            //停止设备盘存  
            msg = new MsgBaseStop();
            // Stops the inventory after the wait, whether it ended because a tag arrived or
            // because the timeout passed.
            client.SendUnsynMsg(msg);

            return epcList;
        }

        public static void OnEncapedTagEpcLog(EncapedLogBaseEpcInfo msg)
        {
            if (msg != null)
            {
                if (msg.logBaseEpcInfo.Result == 0)
                {
                    // Contains keeps the list free of duplicates, so a tag read several times is
                    // stored once.
                    if (epcList != null && !epcList.Contains(msg.logBaseEpcInfo.Epc))
                    {
                        epcList.Add( msg.logBaseEpcInfo.Epc);
                    }
                    try
                    {
                        lock (lockObj)
                        {
                            // Pulses on every successful read, not only new EPCs. Only a pulse
                            // that reaches a thread already waiting has any effect.
                            System.Threading.Monitor.Pulse(lockObj );
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public static void OnEncapedTagEpcOver(EncapedLogBaseEpcOver msg)
        {
            if (msg != null)
            {
                Console.WriteLine("Recv inventory over.");
            }
        }
    }
}
