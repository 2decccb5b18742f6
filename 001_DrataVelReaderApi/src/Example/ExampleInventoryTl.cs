/*
 * Connects to the reader over TCP and stops any running inventory. It then starts a Tl inventory
 * on antenna 1 with InventoryMode 1 and prints each tag's EPC and ViewData as reports arrive. The
 * over callback prints a line when the reader reports that the run is done. Pressing a key sends
 * the same stop message again.
 */
using System;
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Protocol.Gx;

namespace DrataVel.Reader.Api.Example {
    internal static class ExampleInventoryTl
    {

        private static void Run()
        {
            GClient client = new GClient();
            eConnectionAttemptEventStatusType status;
            //网口连接
            if (client.OpenTcp("203.0.113.10:8160", 3000, out status))
            {
                //Subscribe to the event
                client.OnEncapedTagTlLog += OnEncapedTagTlLog;
                // The over event only prints a message; nothing waits on it.
                client.OnEncapedTagTlOver += OnEncapedTagTlOver;

                //Message pro initialize.
                MsgBaseStop msg = new MsgBaseStop();
                client.SendSynMsg(msg);
                if (msg.RtCode == 0)
                {
                    Console.WriteLine("发送停止命令成功");
                }
                else
                {
                    Console.WriteLine("发送停止命令失败");
                }

                // Started with SendSynMsg, so RtCode is set before the check below.
                MsgBaseInventoryTl msgBaseInventoryTl = new MsgBaseInventoryTl();
                msgBaseInventoryTl.AntennaEnable = 1;
                msgBaseInventoryTl.InventoryMode = 1;
                client.SendSynMsg(msgBaseInventoryTl);

                //RtCode notes the result of msg. 
                if (msgBaseInventoryTl.RtCode == 0)
                {
                    Console.WriteLine("发送成功");
                }
                else
                {
                    Console.WriteLine("发送失败");
                }

                Console.WriteLine("Press any key to stop run");
                Console.WriteLine("Please wait for Log.");
                Console.ReadKey();

                // Reuses the stop message from the start of the method to end the Tl inventory.
                client.SendSynMsg(msg);
                if (msg.RtCode == 0)
                {
                    Console.WriteLine("发送停止命令成功");
                }
                else
                {
                    Console.WriteLine("发送停止命令失败");
                }
            }
            else
            {
                Console.WriteLine("connect fail.");
            }

            Console.ReadKey();
        }

        /// <summary>
        /// Only reports with Result 0 are printed, as reader, antenna, EPC and ViewData separated
        /// by tabs.
        /// </summary>
        public static void OnEncapedTagTlLog(EncapedLogBaseTlInfo msg)
        {
            if (msg != null)
            {
                if (msg.logBaseTlInfo.Result == 0)
                {
                    Console.WriteLine(msg.reader + "\t" + msg.logBaseTlInfo.AntId + "\t" + msg.logBaseTlInfo.Epc + "\t" + msg.logBaseTlInfo.ViewData);
                }
            }
        }

        public static void OnEncapedTagTlOver(EncapedLogBaseTlOver msg)
        {
            if (msg != null)
            {
                Console.WriteLine("标签数据透传发送完成");
            }
        }
    }
}
