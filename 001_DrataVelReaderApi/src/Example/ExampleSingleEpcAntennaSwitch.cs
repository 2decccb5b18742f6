/*
 * Connects over serial and runs 20 EPC inventory rounds with InventoryMode 0, alternating between
 * antennas 0x03 and 0x0C. The loop never sends a stop. Each round ends only when the reader
 * reports that the inventory is over, and that callback pulses lockObj to release the loop.
 * Successful tag reads are printed as they arrive.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Protocol.Gx;

namespace DrataVel.Reader.Api.Example
{
    internal static class ExampleSingleEpcAntennaSwitch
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
                MsgBaseInventoryEpc msg = new MsgBaseInventoryEpc();
                // Mode 0 is used here, and the end of each round comes from the reader's over
                // event rather than from a stop sent by this code.
                msg.InventoryMode = 0;
                for (int i = 0; i < 20; i++)
                {
                    // Even values of i use 0x03 and odd values use 0x0C, so each is sent 10 times.
                    int index = i % 2;
                    msg.AntennaEnable = antennas[index];
                    lock (lockObj)
                    {
                        // Sent while holding lockObj, so the over event's pulse waits for Wait.
                        // There is no timeout, so the next run starts only after
                        // OnEncapedTagEpcOver pulses lockObj.
                        client.SendUnsynMsg(msg);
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
        /// Pulsing under the lock releases the Wait in Run. If this event never arrives, the loop
        /// stays blocked.
        /// </summary>
        public static void OnEncapedTagEpcOver(EncapedLogBaseEpcOver msg)
        {
            if (msg != null)
            {
                Console.WriteLine("Recv inventory over.");
                lock (lockObj)
                {
                    System.Threading.Monitor.Pulse(lockObj);
                }
            }
        }
    }
}
