/*
 * Console example that opens a reader on COM3, subscribes to the EPC and 6B tag-report and
 * inventory-end events, and sends a stop message. It then starts a hybrid EPC/6B inventory, waits
 * for a key press while tag lines are printed by the handlers, sends stop again, unsubscribes and
 * closes. The stop message object is reused, and its RtCode is read right after each synchronous
 * send, with 0 treated as success. If the port fails to open, only a failure line is printed.
 */
using System;

using DrataVel.Reader.Api.Utils;
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Protocol.Gx;


namespace DrataVel.Reader.Api.Example
{
    /// <summary>
    /// 本示例提供了最简单的SDK
    /// 使用，只要打开窗体就能直接开始
    /// 进行盘存，功能强大，请慢慢挖掘。
    /// </summary>
    static class Example
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Main()
        {
            GClient client = new GClient();
            DrataVel.Reader.Api.Protocol.Gx.eConnectionAttemptEventStatusType status;
            // status is filled by OpenSerial whether or not the open succeeds. This example reads
            // only the boolean result.
            if (client.OpenSerial("COM3", 3000, out status))
            {
                // Handlers are attached before any inventory message is sent, so tag reports
                // raised once the inventory starts reach them.
                client.OnEncapedTagEpcLog += new delegateEncapedTagEpcLog(OnEncapedTagEpcLog);
                client.OnEncapedTagEpcOver += new delegateEncapedTagEpcOver(OnEncapedTagEpcOver);
                client.OnEncapedTag6bLog += new delegateEncapedTag6bLog(OnEncapedTag6bLog);
                client.OnEncapedTag6bOver += new delegateEncapedTag6bOver(OnEncapedTag6bOver);

                // The same instance is sent again after the key press. Each synchronous send
                // leaves its own result in RtCode.
                MsgBaseStop msgStop = new MsgBaseStop();

                client.SendSynMsg(msgStop);
                if (0x00 == msgStop.RtCode)
                {
                    Console.WriteLine("Stop Success!");
                }
                else
                {
                    Console.WriteLine("Stop Fail!");
                }

                // One message carries both the EPC part (HybridEpc) and the 6B part (Hybrid6b).
                // Each part is configured through its own nested parameter objects, which must be
                // created before their fields are set.
                MsgBaseInventoryHybrid msg = new MsgBaseInventoryHybrid();
                //如果需要锁定Tid请使用此参数
                msg.AntennaEnable = 0x0F;
                msg.InventoryMode = 1;
                msg.HybridEpc = new ParamHybridEpc();
                msg.HybridEpc.ReadTid = new ParamEpcReadTid();
                //读出tid长度为6word,如果tid长度大于6word请设置为0
                msg.HybridEpc.ReadTid.Mode = 0; 
                msg.HybridEpc.ReadTid.Len = 6;

                // The 6B part reads user data of length 6 starting at 0xC (12), with Area set to
                // 1.
                msg.Hybrid6b = new ParamHybrid6b();
                msg.Hybrid6b.Area = 1;
                msg.Hybrid6b.ReadUserdata = new Param6bReadUserdata();
                msg.Hybrid6b.ReadUserdata.Start = 0xC;
                msg.Hybrid6b.ReadUserdata.Len = 6;
                
                // Only the start of the inventory is confirmed here. Tag data arrives later
                // through the event handlers until the next stop.
                client.SendSynMsg(msg);

                if (0x00 == msg.RtCode)
                {
                    Console.WriteLine("Inventory Success!");
                }
                else
                {
                    Console.WriteLine("Inventory Fail!");
                }
                Console.WriteLine("Please Wait");
                Console.WriteLine("input anykey to stop");
                // The main thread blocks here while the client raises the tag events. The handlers
                // do the printing.
                Console.ReadKey();

                client.SendSynMsg(msgStop);
                if (0x00 == msgStop.RtCode)
                {
                    Console.WriteLine("Stop Success!");
                }
                else
                {
                    Console.WriteLine("Stop Fail!");
                }
                
                // Removing with new delegate instances works because delegates compare equal when
                // they have the same target and method.
                client.OnEncapedTagEpcLog -= new delegateEncapedTagEpcLog(OnEncapedTagEpcLog);
                client.OnEncapedTagEpcOver -= new delegateEncapedTagEpcOver(OnEncapedTagEpcOver);
                client.OnEncapedTag6bLog -= new delegateEncapedTag6bLog(OnEncapedTag6bLog);
                client.OnEncapedTag6bOver -= new delegateEncapedTag6bOver(OnEncapedTag6bOver);

                // Close comes after unsubscribing, so no handler of this class runs during
                // shutdown.
                client.Close();
            }
            else
            {
                Console.WriteLine("Open Fail!");
            }
            // Reached on both branches, this keeps the console window open until another key is
            // pressed.
            Console.ReadKey();
        }

        /// <summary>
        /// 数据返回函数
        /// </summary>
        /// <param name="msg">返回的标签数据</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void OnEncapedTagEpcLog(EncapedLogBaseEpcInfo msg)
        {
            // Only reports with Result 0 are printed. A null message is skipped.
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
            // The EPC end event prints the same text as the 6B one, so the two are not told apart
            // in the output.
            if (null != msg)
            {
                Console.WriteLine("End Of This Inventory.");
            }
        }

        /// <summary>
        /// 数据返回函数
        /// </summary>
        /// <param name="msg">返回的标签数据</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void OnEncapedTag6bLog(EncapedLogBase6bInfo msg)
        {
            // As for EPC reports, only Result 0 is printed. Each line shows Tid and Userdata
            // instead of Epc.
            if (null != msg && msg.logBase6bInfo.Result == 0)
            {
                Console.WriteLine(msg.reader + "-AntId:" + msg.logBase6bInfo.AntId.ToString() + ":Tid=" + msg.logBase6bInfo.Tid+";Userdata=" + msg.logBase6bInfo.Userdata);
            }
        }

        /// <summary>
        /// 盘存结束返回函数
        /// </summary>
        /// <param name="msg">盘存结束返回数据</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void OnEncapedTag6bOver(EncapedLogBase6bOver msg)
        {
            if (null != msg)
            {
                Console.WriteLine("End Of This Inventory.");
            }
        }
    }
}
