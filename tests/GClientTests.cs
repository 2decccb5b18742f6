/*
 * Drives GClient over TCP against a local reader, either a StandIn or a bare TcpListener. The
 * tests cover synchronous replies, tag and GPI events, a command timeout, a hang-up and a refused
 * connection. Events are hooked before the traffic that raises them, and each event names its
 * reader by the address string given to OpenTcp.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Protocol.Gx;
using Xunit;

public class GClientTests
{
    [Fact]
    public void StopAndSingleEpcInventoryOverTcp()
    {
        using (var reader = new StandIn("E2000001,E2000002"))
        {
            var client = new GClient();
            eConnectionAttemptEventStatusType status;
            Assert.True(client.OpenTcp(reader.Address, 3000, out status));
            var stop = new MsgBaseStop();
            // SendSynMsg fills RtCode into the message it sends; 0 is the success these tests
            // expect.
            client.SendSynMsg(stop);
            Assert.Equal(0, stop.RtCode);

            var tags = new List<string>();
            string name = null;
            var over = new ManualResetEvent(false);
            // Each tag is recorded as EPC@antenna; with only _2 enabled, both tags come from
            // antenna 2.
            client.OnEncapedTagEpcLog += msg => { lock (tags) tags.Add(msg.logBaseEpcInfo.Epc + "@" + msg.logBaseEpcInfo.AntId); name = msg.reader; };
            client.OnEncapedTagEpcOver += msg => over.Set();
            var inventory = new MsgBaseInventoryEpc { AntennaEnable = eAntennaNo._2, InventoryMode = 0 };
            client.SendSynMsg(inventory);
            Assert.Equal(0, inventory.RtCode);
            // Over marks the end of the inventory round; the wait is capped at 3 s.
            Assert.True(over.WaitOne(3000));
            Assert.Equal(new[] { "E2000001@2", "E2000002@2" }, tags);
            Assert.Equal(reader.Address, name);
            client.Close();
        }
    }

    [Fact]
    public void AReportSentTheMomentTheLinkOpensRaisesItsEvent()
    {
        var reader = new TcpListener(IPAddress.Loopback, 0);
        reader.Start();
        // GPI 2 went high: port, level, seconds, microseconds; sent as soon as the client connects.
        byte[] report = FrameTests.Frame(0x01, (byte)eAppLogMid.GpiStart, true, new byte[] { 2, 1, 0, 0, 0x03, 0xE8, 0, 0, 0, 0 });
        Socket link = null;
        // The listener sends the report as soon as it accepts, before any command, so the handler
        // has to be attached before OpenTcp, as it is below.
        new Thread(() => (link = reader.AcceptSocket()).Send(report)).Start();
        var client = new GClient();
        EncapedLogBaseGpiStart seen = null;
        var raised = new ManualResetEvent(false);
        client.OnEncapedGpiStart += msg => { seen = msg; raised.Set(); };
        eConnectionAttemptEventStatusType status;
        string address = "127.0.0.1:" + ((IPEndPoint)reader.LocalEndpoint).Port;
        Assert.True(client.OpenTcp(address, 3000, out status));
        Assert.True(raised.WaitOne(3000));
        Assert.Equal(address, seen.reader);
        Assert.Equal(2, seen.logBaseGpiStart.GpiPort);
        Assert.Equal(1, seen.logBaseGpiStart.Level);
        client.Close();
        link.Close();
        reader.Stop();
    }

    [Fact]
    public void UnansweredCommandTimesOutAsAFailure()
    {
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        var client = new GClient();
        eConnectionAttemptEventStatusType status;
        Assert.True(client.OpenTcp("127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port, 3000, out status));
        var stop = new MsgBaseStop();
        // A 300 ms timeout against a listener that never answers: the message is left with a
        // nonzero RtCode and no exception is thrown.
        client.SendSynMsg(stop, 300);
        Assert.NotEqual(0, stop.RtCode);
        client.Close();
        silent.Stop();
    }

    [Fact]
    public void ReaderHangingUpRaisesTcpDisconnected()
    {
        var reader = new StandIn("E2000001");
        var client = new GClient();
        eConnectionAttemptEventStatusType status;
        Assert.True(client.OpenTcp(reader.Address, 3000, out status));
        string gone = null;
        var disconnected = new ManualResetEvent(false);
        client.OnTcpDisconnected += name => { gone = name; disconnected.Set(); };
        // Disposing the reader closes its end of the link, and the client has to notice this by
        // itself within 5 s.
        reader.Dispose();
        Assert.True(disconnected.WaitOne(5000));
        Assert.Equal(reader.Address, gone);
    }

    [Fact]
    public void OpenTcpToAPortNobodyListensOnFails()
    {
        eConnectionAttemptEventStatusType status;
        Assert.False(new GClient().OpenTcp("127.0.0.1:" + StandIn.FreePort(), 3000, out status));
    }
}
