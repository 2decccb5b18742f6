/*
 * Queues log messages from any thread and delivers them to the OnApiLog delegate on one background
 * thread, each stamped with a time and a level letter. Info, Debug and Error each add a LogData
 * under datalock and pulse it. writeLogThread, started by the static constructor on the thread
 * pool, takes one item at a time under the same lock, or waits on it while the queue is empty.
 * Messages arrive in queue order. While OnApiLog is null, items are still dequeued but go nowhere.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace DrataVel.Reader.Api.Utils

{
    /// <summary>
    /// 日志类SDK 自己本身插入的代码 使用日志类 将该日志类的功能屏蔽
    /// 使用时只需要接收者将 添加时触发事件即可
    /// </summary>
    public static class Log
    {
        public static delegateApiLog OnApiLog;
        static object datalock;
        /// <summary>
        /// The queue and the lock are created before the worker is queued, because the worker locks
        /// datalock at once. If queuing the worker fails, the error is swallowed and messages only
        /// pile up.
        /// </summary>
        static Log()
        {
            OnApiLog = null;
            QueueLog = new Queue<LogData>();
            datalock = new object();
            bThreadLife = true;
            try
            {
                ThreadPool.QueueUserWorkItem((x) =>
                {
                    writeLogThread();
                });
            }
            catch (Exception)
            {

            }
        }

        private static void CallEvent(string data)
        {
            OnApiLog?.Invoke(data);
        }

        /// <summary>
        /// Public, but every access in this class goes through datalock, since Queue&lt;T&gt; does
        /// not synchronize itself.
        /// </summary>
        public static Queue<LogData> QueueLog;
        public static void Info(string msg)
        {
            if (!string.IsNullOrEmpty(msg))
            {

                // Null or empty messages are dropped before this point, so the queue never holds
                // them.
                lock (datalock)
                {
                    LogData oo = new LogData();
                    oo.Msg = msg;
                    oo.Type = LogType.I;
                    QueueLog.Enqueue(oo);
                    // Wakes the worker if it is waiting. A pulse with no waiter is lost, but the
                    // worker checks Count before it waits, so no message stalls.
                    Monitor.Pulse(datalock);
                }
            }
        }
        public static void Debug(string msg)
        {
            if (!string.IsNullOrEmpty(msg))
            {


                lock (datalock)
                {
                    LogData oo = new LogData();
                    oo.Msg = msg;
                    oo.Type = LogType.D;
                    QueueLog.Enqueue(oo);
                    Monitor.Pulse(datalock);
                }
            }
        }
        public static void Error(string msg)
        {
            if (!string.IsNullOrEmpty(msg))
            {
                lock (datalock)
                {
                    LogData oo = new LogData();
                    oo.Msg = msg;
                    oo.Type = LogType.E;
                    QueueLog.Enqueue(oo);
                    Monitor.Pulse(datalock);
                }
            }
        }

        /// <summary>
        /// Nothing in this class sets it to false, so the worker loop runs for the life of the
        /// process.
        /// </summary>
        static bool bThreadLife = true;
        private static void writeLogThread()
        {
            while (bThreadLife)
            {
                lock (datalock)
                {
                    // The subscriber's handler runs while datalock is held, so logging callers
                    // block until it returns. A handler that logs on the same thread re-enters the
                    // lock and just queues another item.
                    if (QueueLog.Count > 0)
                    {
                        LogData oo = QueueLog.Dequeue();
                        if (oo.Type == LogType.I)
                        {
                            PrintLogInfo(oo.Msg);
                        }
                        else if (oo.Type == LogType.D)
                        {
                            PrintLogDebug(oo.Msg);
                        }
                        else if (oo.Type == LogType.E)
                        {
                            PrintLogError(oo.Msg);
                        }
                    }
                    else
                    {
                        // Wait releases datalock until a Pulse, then reacquires it before the loop
                        // checks the queue again.
                        Monitor.Wait(datalock);
                    }
                }
            }
        }
        /// <summary>
        /// 输出调试信息
        /// </summary>
        private static void PrintLogDebug(string i)
        {
            // A message "open" becomes the DateTimeUtils.Now text, then two spaces, "D: " and
            // "open".
            i = DateTimeUtils.Now + "  D: " + i;
            CallEvent(i);
        }

        /// <summary>
        /// 输出普通信息
        /// </summary>
        private static void PrintLogInfo(string i)
        {
            i = DateTimeUtils.Now + "  I: " + i;
            CallEvent(i);
        }

        /// <summary>
        /// 输出错误信息
        /// </summary>
        private static void PrintLogError(string i)
        {
            i = DateTimeUtils.Now + "  E: " + i;
            CallEvent(i);
        }
    }

    public class LogData
    {
        public string Msg { get; set; }
        public LogType Type { get; set; }
    }
}
