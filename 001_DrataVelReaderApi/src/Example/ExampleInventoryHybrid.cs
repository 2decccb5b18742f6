/*
 * Connects over serial and stops the reader synchronously. It then starts a hybrid inventory on
 * antenna 1 with 6B reading enabled, and prints EPC and 6B tag reads from two callbacks until a
 * key is pressed. After the key press it sends the same stop message again. After each synchronous
 * send the code checks RtCode and treats 0 as success.
 */
using System;
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Protocol.Gx;

namespace DrataVel.Reader.Api.Example
{
    internal static class ExampleInventoryHybrid
    {
        private static void Run()
        {
            GClient client = new GClient();
            eConnectionAttemptEventStatusType status;
            //串口连接
            if (client.OpenSerial("COM7:115200", 3000, out status))
            {
                client.OnEncapedTagEpcLog += OnEncapedTagEpcLog;
                client.OnEncapedTag6bLog += OnEncapedTag6bLog;

                //Message pro initialize.
                MsgBaseStop msg = new MsgBaseStop();
                // Stops any inventory that is already running before the hybrid inventory is
                // started.
                client.SendSynMsg(msg);
                if (msg.RtCode == 0)
                {
                    Console.WriteLine("发送停止命令成功");
                }
                else
                {
                    Console.WriteLine("发送停止命令失败");
                }

                // AntennaEnable is 1 and Inventory6b is 1, so both callbacks subscribed above can
                // receive reports.
                MsgBaseInventoryHybridOld msgBaseInventoryHybridOld = new MsgBaseInventoryHybridOld();
                msgBaseInventoryHybridOld.AntennaEnable = 1;
                msgBaseInventoryHybridOld.Inventory6b = 1;
                client.SendSynMsg(msgBaseInventoryHybridOld);

                //RtCode notes the result of msg. 
                if (msgBaseInventoryHybridOld.RtCode == 0)
                {
                    Console.WriteLine("Send soft highget");
                }
                else
                {
                    Console.WriteLine("发送失败");
                }

                Console.WriteLine("Press any key to stop run");
                Console.WriteLine("Please wait for Log.");
                Console.ReadKey();

                // The same stop object is sent a second time, and its RtCode is read again after
                // this send.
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
        /// Prints EPC reads with Result 0, showing the antenna after an "AN:" label.
        /// </summary>
        public static void OnEncapedTagEpcLog(EncapedLogBaseEpcInfo msg)
        {
            if (msg != null)
            {
                if (msg.logBaseEpcInfo.Result == 0)
                {
                    Console.WriteLine(msg.reader + "\tAN:" + msg.logBaseEpcInfo.AntId + "\t" + msg.logBaseEpcInfo.Epc + "\t" + msg.logBaseEpcInfo.Tid);
                }
            }
        }

        /// <summary>
        /// Prints 6B reads with Result 0, showing the reader, antenna and TID.
        /// </summary>
        public static void OnEncapedTag6bLog(EncapedLogBase6bInfo msg)
        {
            if (msg != null)
            {
                if (msg.logBase6bInfo.Result == 0)
                {
                    Console.WriteLine(msg.reader + "\tAN" + msg.logBase6bInfo.AntId + "\t" + msg.logBase6bInfo.Tid + "\t");
                }
            }
        }
    }
}
