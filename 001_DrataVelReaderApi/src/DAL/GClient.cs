/*
 * Connects to one reader over TCP, serial or USB HID, or takes over a link a server accepted, and
 * runs its command and reply traffic. Each Open method builds a transport and opens it on a
 * separate thread bounded by a timeout. Attach then subscribes Received and Disconnected to the
 * link. SendSynMsg keeps one command in flight under sendLock and parks in replyLock until
 * Received, running on the link's frame thread, stores a reply of the same category and id.
 * Reports are routed by category and id into typed messages and raised as events that carry the
 * reader name.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DrataVel.Reader.Api.DAL.Communication;
using DrataVel.Reader.Api.Implementation.SerialComms;
using DrataVel.Reader.Api.Implementation.TcpClients;
using DrataVel.Reader.Api.Implementation.UsbHidComms;
using DrataVel.Reader.Api.Protocol.Gx;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.DAL
{
    /// <summary>
    /// A connection to one reader: sends commands, waits for their replies, and raises an event
    /// for each report the reader sends. The reader's name is the address it was opened with.
    /// </summary>
    public class GClient
    {
        private CommInterface link;
        private string readerName;
        private readonly object sendLock = new object();
        private readonly object replyLock = new object();
        private MsgType waiting;
        private Message reply;

        public event delegateEncapedTagEpcOver OnEncapedTagEpcOver;
        public event delegateEncapedTagEpcLog OnEncapedTagEpcLog;
        public event delegateEncapedTag6bLog OnEncapedTag6bLog;
        public event delegateEncapedTag6bOver OnEncapedTag6bOver;
        public event delegateEncapedTagGbLog OnEncapedTagGbLog;
        public event delegateEncapedTagGbOver OnEncapedTagGbOver;
        public event delegateEncapedTagGbAuth OnEncapedTagGbAuth;
        public event delegateEncapedTagGJbLog OnEncapedTagGJbLog;
        public event delegateEncapedTagGJbOver OnEncapedTagGJbOver;
        public event delegateEncapedTagTlLog OnEncapedTagTlLog;
        public event delegateEncapedTagTlOver OnEncapedTagTlOver;
        public event delegateEncapedTag6dLog OnEncapedTag6dLog;
        public event delegateEncapedTag6dOver OnEncapedTag6dOver;
        public event delegateEncapedAntChange OnEncapedAntChange;
        public event delegateEncapedAntStatus OnEncapedAntStatus;
        public event delegateEncapedNxpEasAlarm OnEncapedNxpEasAlarm;
        public event delegateEncapedTagEpcGroupReport OnEncapedTagEpcGroupReport;
        public event delegateEncapedGpiStart OnEncapedGpiStart;
        public event delegateEncapedGpiOver OnEncapedGpiOver;
        public event delegateEncapedGpiAll OnEncapedGpiAll;
        public event delegateEncapedMcuTemperature OnEncapedMcuTemperature;
        public event delegateEncapedRssiLog OnEncapedRssiLog;
        public event delegateEncapedRssiOver OnEncapedRssiOver;
        public event delegateEncapedAuth OnEncapedAuth;
        public event delegateEncapedHttpUpgradeOver OnEncapedHttpUpgradeOver;
        public event delegateEncapedIoKey OnEncapedIoKey;
        public event delegateEncapedJdChannel OnEncapedJdChannel;
        public event delegateEncapedNTransport OnEncapedNTransport;
        public event delegateTcpDisconnected OnTcpDisconnected;
        public event delegateUsbHidRemoved OnUsbHidRemoved;

        /// <summary>The paths of the USB HID readers present.</summary>
        public static List<string> GetUsbHidList()
        {
            // The UsbHidComm built here is used only to enumerate device paths and is not attached
            // to any client.
            return new UsbHidComm().FindDevicePaths();
        }

        /// <summary>Connects to "address:port".</summary>
        public bool OpenTcp(string ipPort, int timeout, out eConnectionAttemptEventStatusType status)
        {
            // The address text is both the transport's open parameter and the reader name that
            // every event carries.
            return Open(new TcpComm(), ipPort, ipPort, timeout, out status);
        }

        /// <summary>
        /// Opens "PORT" or "PORT:BAUD" (115200 baud unless given), no parity, 8 data bits; the stop
        /// bits are picked by hidden texts, which ask for 1.5 here (see README).
        /// </summary>
        public bool OpenSerial(string port, int timeout, out eConnectionAttemptEventStatusType status)
        {
            // Worked example: "COM3" becomes "COM3:115200:none:8:1", and "COM3:9600" becomes
            // "COM3:9600:none:8:1"; any text after a second colon is dropped.
            string[] fields = port.Split(':');
            string line = fields[0] + ":" + (fields.Length > 1 ? fields[1] : "115200") + ":none:8:1";
            // Events carry the caller's text, such as "COM3", rather than the expanded line.
            return Open(new SerialComm(), line, port, timeout, out status);
        }

        /// <summary>Opens the USB HID reader at devicePath (one of GetUsbHidList()).</summary>
        public bool OpenUsbHid(string devicePath, IntPtr windowHandle, int timeout, out eConnectionAttemptEventStatusType status)
        {
            // mConnectType is set to UsbHid so that a lost link raises OnUsbHidRemoved rather than
            // OnTcpDisconnected.
            return Open(new UsbHidComm(devicePath, windowHandle) { mConnectType = eConnectType.UsbHid }, devicePath, devicePath, timeout, out status);
        }

        private bool Open(CommInterface comm, string parameter, string name, int timeout, out eConnectionAttemptEventStatusType status)
        {
            // Closing first also unhooks the old link's lost-connection handler, so the old reader
            // cannot raise a disconnect event under the new name.
            Close();
            // Its own thread: the transports' receive loops hold pool threads.
            bool opened = false;
            // opened is read only after Join returns true, which is when the opening thread has
            // finished writing it.
            Thread opening = new Thread(() => opened = comm.Open(parameter)) { IsBackground = true };
            opening.Start();
            // On timeout the transport is closed while its Open call may still be running; because
            // the thread is a background thread, it cannot keep the process alive.
            if (!opening.Join(timeout))
            {
                comm.Close();
                status = eConnectionAttemptEventStatusType.Timeout;
                return false;
            }
            if (!opened)
            {
                // Here Join finished in time, but the transport's own Open reported failure.
                status = eConnectionAttemptEventStatusType.NoResponse;
                return false;
            }
            // Frames that arrive before this point are not lost: the link's frame reader leaves
            // them in its buffer while OnMessageReceived has no subscriber.
            Attach(comm, name);
            status = eConnectionAttemptEventStatusType.OK;
            return true;
        }

        /// <summary>Takes over a link that is already open.</summary>
        internal void Attach(CommInterface comm, string name)
        {
            // The name is set before the handlers are subscribed, so even the first report already
            // carries it; GServer also calls this for links it accepted.
            readerName = name;
            comm.OnMessageReceived += Received;
            comm.OnConnectionLost += Disconnected;
            link = comm;
        }

        public void Close()
        {
            // Calling Close twice is harmless, because the second call finds link null.
            if (link != null)
            {
                // A link closed on purpose is not reported as lost.
                link.OnConnectionLost -= Disconnected;
                link.Close();
                link = null;
            }
        }

        /// <summary>Sends msg and waits up to 3 s for its reply.</summary>
        public void SendSynMsg(Message msg)
        {
            SendSynMsg(msg, 3000);
        }

        /// <summary>
        /// Sends msg and waits up to timeout ms for the reply of the same category and id; the
        /// reply's data then becomes msg.cData and msg.ackUnpack() reads it. Without a reply msg
        /// keeps its RtCode.
        /// </summary>
        public void SendSynMsg(Message msg, int timeout)
        {
            // waiting and reply form a single slot, so sendLock makes any second caller wait until
            // the first command's reply or timeout.
            lock (sendLock)
            {
                // toFrame calls pack, so the payload is built before replyLock is taken.
                byte[] frame = msg.toFrame();
                Message answer;
                lock (replyLock)
                {
                    // waiting is set and reply cleared before the send, so a reply that comes back
                    // at once still finds a waiter.
                    waiting = msg.msgType;
                    reply = null;
                    // The send happens inside replyLock, so Received cannot store the reply until
                    // Monitor.Wait releases the lock.
                    link.Send(frame);
                    DateTime deadline = DateTime.UtcNow.AddMilliseconds(timeout);
                    // Each wait uses only the time left, so unrelated wake-ups do not stretch the
                    // timeout; with 3000 ms and a wake-up at 1200 ms and no reply, about 1800 ms
                    // remain.
                    while (reply == null && DateTime.UtcNow < deadline)
                        Monitor.Wait(replyLock, deadline - DateTime.UtcNow);
                    answer = reply;
                    // With waiting cleared, a reply that arrives late is ignored by Received.
                    waiting = null;
                }
                // ackUnpack runs outside replyLock, so the frame thread is not held up; with no
                // answer, msg is left as the caller built it.
                if (answer != null)
                    Unpack(msg, answer);
            }
        }

        /// <summary>Sends msg without waiting for a reply.</summary>
        public void SendUnsynMsg(Message msg)
        {
            // A reply to this frame is not read here; it fills reply only if a synchronous command
            // is waiting on the same category and id.
            link.Send(msg.toFrame());
        }

        /// <summary>
        /// Copies the raw frame's type and payload into a typed message and lets that message parse
        /// itself. A parse exception is logged, and the partly filled message is still returned, so
        /// its event fires anyway.
        /// </summary>
        private static T Unpack<T>(T msg, Message raw) where T : Message
        {
            msg.msgType = raw.msgType;
            msg.cData = raw.cData;
            msg.w = raw.w;
            try
            {
                msg.ackUnpack();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
            return msg;
        }

        private void Received(Message raw)
        {
            // A non-report frame is useful only as a reply; when nothing is waiting for it, it is
            // dropped.
            if (!raw.isReport)
            {
                lock (replyLock)
                {
                    // Replies are matched by category and id only, so any reply of the same kind
                    // is taken as this command's reply.
                    if (waiting != null && waiting.mt_8_11 == raw.msgType.mt_8_11 && waiting.msgId == raw.msgType.msgId)
                    {
                        reply = raw;
                        Monitor.PulseAll(replyLock);
                    }
                }
            }
            else if (raw.msgType.mt_8_11 == EnumG.MSG_TYPE_BIT_BASE)
                switch ((eBaseLogMid)raw.msgType.msgId)
                {
                    // Reports are routed first by category, then by id, and an unknown id raises
                    // no event. Handlers run on the link's frame thread, so a slow handler also
                    // delays later frames, including replies that SendSynMsg is waiting for. A
                    // handler's exception is caught and logged by that thread.
                    case eBaseLogMid.EpcOver:
                        OnEncapedTagEpcOver?.Invoke(new EncapedLogBaseEpcOver { reader = readerName, logBaseEpcOver = Unpack(new LogBaseEpcOver(), raw) });
                        break;
                    case eBaseLogMid.Epc:
                        OnEncapedTagEpcLog?.Invoke(new EncapedLogBaseEpcInfo { reader = readerName, logBaseEpcInfo = Unpack(new LogBaseEpcInfo(), raw) });
                        break;
                    case eBaseLogMid._6b:
                        OnEncapedTag6bLog?.Invoke(new EncapedLogBase6bInfo { reader = readerName, logBase6bInfo = Unpack(new LogBase6bInfo(), raw) });
                        break;
                    case eBaseLogMid._6bOver:
                        OnEncapedTag6bOver?.Invoke(new EncapedLogBase6bOver { reader = readerName, logBase6bOver = Unpack(new LogBase6bOver(), raw) });
                        break;
                    case eBaseLogMid.Gb:
                        OnEncapedTagGbLog?.Invoke(new EncapedLogBaseGbInfo { reader = readerName, logBaseGbInfo = Unpack(new LogBaseGbInfo(), raw) });
                        break;
                    case eBaseLogMid.GbOver:
                        OnEncapedTagGbOver?.Invoke(new EncapedLogBaseGbOver { reader = readerName, logBaseGbOver = Unpack(new LogBaseGbOver(), raw) });
                        break;
                    case eBaseLogMid.GbAuth:
                        OnEncapedTagGbAuth?.Invoke(new EncapedLogBaseGbAuth { reader = readerName, logBaseGbAuth = Unpack(new LogBaseGbAuth(), raw) });
                        break;
                    case eBaseLogMid.GJb:
                        OnEncapedTagGJbLog?.Invoke(new EncapedLogBaseGJbInfo { reader = readerName, logBaseGJbInfo = Unpack(new LogBaseGJbInfo(), raw) });
                        break;
                    case eBaseLogMid.GJbOver:
                        OnEncapedTagGJbOver?.Invoke(new EncapedLogBaseGJbOver { reader = readerName, logBaseGJbOver = Unpack(new LogBaseGJbOver(), raw) });
                        break;
                    case eBaseLogMid.Tl:
                        OnEncapedTagTlLog?.Invoke(new EncapedLogBaseTlInfo { reader = readerName, logBaseTlInfo = Unpack(new LogBaseTlInfo(), raw) });
                        break;
                    case eBaseLogMid.TlOver:
                        OnEncapedTagTlOver?.Invoke(new EncapedLogBaseTlOver { reader = readerName, logBaseTlOver = Unpack(new LogBaseTlOver(), raw) });
                        break;
                    case eBaseLogMid._6d:
                        OnEncapedTag6dLog?.Invoke(new EncapedLogBase6dInfo { reader = readerName, logBase6dInfo = Unpack(new LogBase6dInfo(), raw) });
                        break;
                    case eBaseLogMid._6dOver:
                        OnEncapedTag6dOver?.Invoke(new EncapedLogBase6dOver { reader = readerName, logBase6dOver = Unpack(new LogBase6dOver(), raw) });
                        break;
                    case eBaseLogMid.AntChange:
                        OnEncapedAntChange?.Invoke(new EncapedLogBaseAntChange { reader = readerName, logBaseAntChange = Unpack(new LogBaseAntChange(), raw) });
                        break;
                    case eBaseLogMid.AntStatus:
                        OnEncapedAntStatus?.Invoke(new EncapedLogBaseAntStatus { reader = readerName, logBaseAntStatus = Unpack(new LogBaseAntStatus(), raw) });
                        break;
                    case eBaseLogMid.NxpEasAlarmReport:
                        OnEncapedNxpEasAlarm?.Invoke(new EncapedLogBaseNxpEasAlarm { reader = readerName, logBaseNxpEasAlarm = Unpack(new LogBaseNxpEasAlarm(), raw) });
                        break;
                    case eBaseLogMid.EpcGroupReport:
                        OnEncapedTagEpcGroupReport?.Invoke(new EncapedLogBaseEpcGroupReport { reader = readerName, logBaseEpcGroupReport = Unpack(new LogBaseEpcGroupReport(), raw) });
                        break;
                    case eBaseLogMid.McuTemperature:
                        OnEncapedMcuTemperature?.Invoke(new EncapedLogBaseMcuTemperature { reader = readerName, logBaseMcuTemperature = Unpack(new LogBaseMcuTemperature(), raw) });
                        break;
                }
            else if (raw.msgType.mt_8_11 == EnumG.MSG_TYPE_BIT_APP)
                switch ((eAppLogMid)raw.msgType.msgId)
                {
                    // These GPI reports arrive in the application category, even though their
                    // classes carry LogBase names.
                    case eAppLogMid.GpiStart:
                        OnEncapedGpiStart?.Invoke(new EncapedLogBaseGpiStart { reader = readerName, logBaseGpiStart = Unpack(new LogBaseGpiStart(), raw) });
                        break;
                    case eAppLogMid.GpiEnd:
                        OnEncapedGpiOver?.Invoke(new EncapedLogBaseGpiOver { reader = readerName, logBaseGpiOver = Unpack(new LogBaseGpiOver(), raw) });
                        break;
                    case eAppLogMid.GpiAll:
                        OnEncapedGpiAll?.Invoke(new EncapedLogBaseGpiAll { reader = readerName, logBaseGpiAll = Unpack(new LogBaseGpiAll(), raw) });
                        break;
                    case eAppLogMid.HttpUpgradeOver:
                        OnEncapedHttpUpgradeOver?.Invoke(new EncapedLogHttpUpgradeOver { reader = readerName, logHttpUpgradeOver = Unpack(new LogAppHttpUpgradeOver(), raw) });
                        break;
                    case eAppLogMid.IoKey:
                        OnEncapedIoKey?.Invoke(new EncapedLogIoKey { reader = readerName, logIoKey = Unpack(new LogAppIoKey(), raw) });
                        break;
                    case eAppLogMid.JDChannel:
                        OnEncapedJdChannel?.Invoke(new EncapedLogJdChannel { reader = readerName, logJdChannel = Unpack(new LogAppJdChannel(), raw) });
                        break;
                    case eAppLogMid.NTransport:
                        OnEncapedNTransport?.Invoke(new EncapedLogNTransport { reader = readerName, logNTransport = Unpack(new LogAppNTransport(), raw) });
                        break;
                }
            else if (raw.msgType.mt_8_11 == EnumG.MSG_TYPE_BIT_TEST)
                switch ((eTestLogMid)raw.msgType.msgId)
                {
                    // Test-category reports cover RSSI detection, its end, and auth.
                    case eTestLogMid.Rssi:
                        OnEncapedRssiLog?.Invoke(new EncapedLogTestRssiLog { reader = readerName, logTestRssiLog = Unpack(new LogTestRssiDetection(), raw) });
                        break;
                    case eTestLogMid.RssiOver:
                        OnEncapedRssiOver?.Invoke(new EncapedLogTestRssiOver { reader = readerName, logTestRssiOver = Unpack(new LogTestRssiOver(), raw) });
                        break;
                    case eTestLogMid.Auth:
                        OnEncapedAuth?.Invoke(new EncapedLogTestAuth { reader = readerName, logTestAuth = Unpack(new LogTestAuth(), raw) });
                        break;
                }
        }

        private void Disconnected()
        {
            // When the transport itself reports the loss, link is still set; Close unhooks this
            // handler before closing. Any link whose mConnectType is not UsbHid raises
            // OnTcpDisconnected.
            if (link != null && link.mConnectType == eConnectType.UsbHid)
                OnUsbHidRemoved?.Invoke(readerName);
            else
                OnTcpDisconnected?.Invoke(readerName);
        }
    }
}
