using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Example;
using DrataVel.Reader.Api.Protocol.Gx;
using DrataVel.Reader.Api.Utils;
using Xunit;

public class ServerModeTests
{
    [Fact]
    public void GServerHandsOnTheReaderThatDialsIn()
    {
        int port = StandIn.FreePort();
        var server = new GServer();
        GClient client = null;
        var connected = new ManualResetEvent(false);
        // The handler is attached before Open, so a client that dials in early is not missed.
        server.OnGClientConnected += c => { client = c; connected.Set(); };
        Assert.True(server.Open(port));
        // A second server cannot bind the port while the first one holds it.
        Assert.False(new GServer().Open(port));

        using (new StandIn("E2000001", "127.0.0.1:" + port))
        {
            Assert.True(connected.WaitOne(5000));
            var stop = new MsgBaseStop();
            client.SendSynMsg(stop);
            Assert.Equal(0, stop.RtCode);

            var tags = new List<string>();
            var over = new ManualResetEvent(false);
            // Handlers are attached before the inventory is sent; over fires once the reader
            // reports the end.
            client.OnEncapedTagEpcLog += m => tags.Add(m.logBaseEpcInfo.Epc);
            client.OnEncapedTagEpcOver += m => over.Set();
            client.SendSynMsg(new MsgBaseInventoryEpc { AntennaEnable = 1 });
            Assert.True(over.WaitOne(3000));
            Assert.Equal(new[] { "E2000001" }, tags);
            client.Close();
        }
        server.Close();
    }

    [Fact]
    public void PasswordNeedsTheKeysSetAndA24CharacterInput()
    {
        // Returns null while the keys are unset.
        Assert.Null(EncryptionTool.GetPassword("0123456789ABCDEF01234567"));
        EncryptionTool.MasterKey = "test-master-key-24-chars";
        EncryptionTool.Vector = "test-ivv";
        try
        {
            // Only the middle 16 characters are pinned; the outer 8 on each side may be any hex.
            Assert.Matches(new Regex("^[0-9A-F]{8}03BEA20A26B44E96[0-9A-F]{8}$"), EncryptionTool.GetPassword("0123456789ABCDEF01234567"));
            // A 16-character input is refused.
            Assert.Null(EncryptionTool.GetPassword("0123456789ABCDEF"));
        }
        finally
        {
            EncryptionTool.MasterKey = "<MASTER_KEY>";
            EncryptionTool.Vector = "<VECTOR>";
        }
    }

    [Fact]
    public void SerialPortNamesListTheSerialDevicesPresent()
    {
        string dir = Path.Combine(Path.GetTempPath(), "serial-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        // An empty file named ttyUSB0 in the folder is enough for it to be listed.
        Environment.SetEnvironmentVariable("SERIALCOMM_DIR", dir);
        try
        {
            File.WriteAllText(Path.Combine(dir, "ttyUSB0"), "");
            Assert.Equal(new[] { Path.Combine(dir, "ttyUSB0") }, ExampleFindDeviceCom.GetSerialPortNames());
        }
        finally
        {
            Environment.SetEnvironmentVariable("SERIALCOMM_DIR", null);
            Directory.Delete(dir, true);
        }
    }
}
