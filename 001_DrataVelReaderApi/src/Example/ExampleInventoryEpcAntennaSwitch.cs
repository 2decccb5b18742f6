/*
 * Opens a serial link to the reader and runs 20 continuous EPC inventory rounds, alternating
 * between two antenna settings. Each round runs for about two seconds, then the loop sends a stop
 * and blocks on lockObj. It moves on only when the inventory-over callback pulses lockObj, so the
 * next round does not start until the reader has reported that the previous one ended. Tag
 * callbacks print only successful reads.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Protocol.Gx;

namespace DrataVel.Reader.Api.Example
{
    internal static class ExampleInventoryEpcAntennaSwitch
    {
        /// <summary>
        /// Shared by the loop in Run and OnEncapedTagEpcOver; the loop waits on it and the over
        /// callback pulses it.
        /// </summary>
        private static object lockObj = new object();

        private static void Run()
        {
            GClient client = new GClient();
            eConnectionAttemptEventStatusType status;
            //串口连接
            if (client.OpenSerial("COM7:115200", 3000, out status))
            {
                client.OnEncapedTagEpcLog += OnEncapedTagEpcLog;
                client.OnEncapedTagEpcOver += OnEncapedTagEpcOver;

                Console.WriteLine("EPC多天线掉电记忆-暂停150ms");
                List<uint> antennas = new List<uint> { 0x03, 0x0C};
                // One message object is reused for all 20 rounds; only AntennaEnable changes
                // between sends.
                MsgBaseInventoryEpc msg = new MsgBaseInventoryEpc();
                msg.InventoryMode = 1;
                for (int i = 0; i < 20; i++)
                {
                    // i % 2 gives 0, 1, 0, 1 and so on, so i = 0 sends 0x03, i = 1 sends 0x0C, and
                    // each value is used 10 times.
                    int index = i % 2;
                    msg.AntennaEnable = antennas[index];
                    client.SendUnsynMsg(msg);
                    // The inventory is left running for 2000 ms to collect tags before the stop
                    // ends it.
                    System.Threading.Thread.Sleep(2000);
                    MsgBaseStop msgStop = new MsgBaseStop();
                    lock (lockObj)
                    {
                        // The stop is sent while holding lockObj, so the over event's pulse waits
                        // for Wait. There is no timeout. Each run waits here until
                        // OnEncapedTagEpcOver pulses lockObj.
                        client.SendUnsynMsg(msgStop);
                        Console.WriteLine("Send soft HighGetLowByte" + index + "\t");
                        System.Threading.Monitor.Wait(lockObj);
                    }
                }
            }
            else
            {
                Console.WriteLine("connect fail.");
            }
            Console.ReadKey();
        }

        /// <summary>
        /// Called by the client for each tag report. Only reports with Result 0 are printed, as
        /// reader, antenna, EPC and TID separated by tabs.
        /// </summary>
        public static void OnEncapedTagEpcLog(EncapedLogBaseEpcInfo msg)
        {
            if (msg != null)
            {
                if (msg.logBaseEpcInfo.Result == 0)
                {
                    Console.WriteLine(msg.reader + "\t" + msg.logBaseEpcInfo.AntId + "\t" + msg.logBaseEpcInfo.Epc + "\t" + msg.logBaseEpcInfo.Tid);
                }
            }
        }

        /// <summary>
        /// Runs when the reader reports that an inventory has ended, and wakes the loop thread that
        /// is blocked in Run.
        /// </summary>
        public static void OnEncapedTagEpcOver(EncapedLogBaseEpcOver msg)
        {
            if (msg != null)
            {
                Console.WriteLine("Recv inventory over.");
                lock (lockObj)
                {
                    // This lets the loop start its next run.
                    System.Threading.Monitor.Pulse(lockObj);
                }
            }
        }
    }
}
