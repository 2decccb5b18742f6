using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Protocol.Gx;
using Xunit;

/// <summary>The SDK's reader jobs beyond EPC inventory, through GClient against the reader stand-in.</summary>
public class ReaderJobsTests
{
    private static GClient Open(StandIn reader)
    {
        var client = new GClient();
        eConnectionAttemptEventStatusType status;
        Assert.True(client.OpenTcp(reader.Address, 3000, out status));
        return client;
    }

    /// <summary>Runs one single-round inventory; hook wires the log and Over events to the two actions given.</summary>
    private static List<string> Inventory(StandIn reader, Message inventory, Action<GClient, Action<string>, Action> hook)
    {
        var client = Open(reader);
        var seen = new List<string>();
        var over = new CountdownEvent(inventory is MsgBaseInventoryHybrid ? 2 : 1);
        hook(client, tag => { lock (seen) seen.Add(tag); }, () => over.Signal());
        client.SendSynMsg(inventory);
        Assert.Equal(0, inventory.RtCode);
        Assert.True(over.Wait(3000), inventory.GetType().Name + " sent no Over report");
        client.Close();
        return seen;
    }

    [Fact]
    public void EachTagProtocolsInventoryReportsTheTagsThenOver()
    {
        using (var reader = new StandIn("E2000001/E28011000000000A/0011,E2000002/E28011000000000B"))
        {
            string[] epcs = { "E2000001@1", "E2000002@1" };
            Assert.Equal(new[] { "E28011000000000A:0011", "E28011000000000B:" }, Inventory(reader, new MsgBaseInventory6b { AntennaEnable = 1 },
                (c, log, over) => { c.OnEncapedTag6bLog += m => log(m.logBase6bInfo.Tid + ":" + m.logBase6bInfo.Userdata); c.OnEncapedTag6bOver += m => over(); }));
            Assert.Equal(new[] { "E2000001:E28011000000000A", "E2000002:E28011000000000B" }, Inventory(reader, new MsgBaseInventoryGb { AntennaEnable = 1 },
                (c, log, over) => { c.OnEncapedTagGbLog += m => log(m.logBaseGbInfo.Epc + ":" + m.logBaseGbInfo.Tid); c.OnEncapedTagGbOver += m => over(); }));
            Assert.Equal(epcs, Inventory(reader, new MsgBaseInventoryGJb { AntennaEnable = 1 },
                (c, log, over) => { c.OnEncapedTagGJbLog += m => log(m.logBaseGJbInfo.Epc + "@" + m.logBaseGJbInfo.AntId); c.OnEncapedTagGJbOver += m => over(); }));
            Action<GClient, Action<string>, Action> tl = (c, log, over) => { c.OnEncapedTagTlLog += m => log(m.logBaseTlInfo.Epc + "@" + m.logBaseTlInfo.AntId); c.OnEncapedTagTlOver += m => over(); };
            Assert.Equal(epcs, Inventory(reader, new MsgBaseInventoryTl { AntennaEnable = 1 }, tl));
            Assert.Equal(epcs, Inventory(reader, new MsgBaseInventoryTlFm0 { AntennaEnable = 1 }, tl));
            Assert.Equal(epcs, Inventory(reader, new MsgBaseInventory6d { AntennaEnable = 1 },
                (c, log, over) => { c.OnEncapedTag6dLog += m => log(m.logBase6dInfo.Epc + "@" + m.logBase6dInfo.AntId); c.OnEncapedTag6dOver += m => over(); }));
            Assert.Equal(new[] { "E2000001", "E28011000000000A", "E2000002", "E28011000000000B" }, Inventory(reader, new MsgBaseInventoryHybrid { AntennaEnable = 1 },
                (c, log, over) =>
                {
                    c.OnEncapedTagEpcLog += m => log(m.logBaseEpcInfo.Epc);
                    c.OnEncapedTag6bLog += m => log(m.logBase6bInfo.Tid);
                    c.OnEncapedTagEpcOver += m => over();
                    c.OnEncapedTag6bOver += m => over();
                }));
        }
    }

    [Fact]
    public void WrittenEpcShowsInTheNextInventoryAndADestroyedTagIsGone()
    {
        using (var reader = new StandIn("E2000001,E2000002"))
        {
            Action<GClient, Action<string>, Action> epc = (c, log, over) => { c.OnEncapedTagEpcLog += m => log(m.logBaseEpcInfo.Epc); c.OnEncapedTagEpcOver += m => over(); };
            var client = Open(reader);
            var filter = new ParamEpcFilter { Area = (byte)eParamFilterArea.EPC, BitStart = 32, HexData = "E2000002", BitLength = 32 };
            var write = new MsgBaseWriteEpc { AntennaEnable = 1, Area = (byte)eEpcWriteArea.Epc, Start = 2, HexWriteData = "AB000002", Filter = filter };
            client.SendSynMsg(write);
            Assert.Equal(0, write.RtCode);
            Assert.Equal(new[] { "E2000001", "AB000002" }, Inventory(reader, new MsgBaseInventoryEpc { AntennaEnable = 1 }, epc));

            var destroy = new MsgBaseDestoryEpc { AntennaEnable = 1, HexPassword = "00000000", Filter = new ParamEpcFilter { Area = (byte)eParamFilterArea.EPC, BitStart = 32, HexData = "E2000001", BitLength = 32 } };
            client.SendSynMsg(destroy);
            Assert.Equal(0, destroy.RtCode);
            Assert.Equal(new[] { "AB000002" }, Inventory(reader, new MsgBaseInventoryEpc { AntennaEnable = 1 }, epc));

            // The tag is gone, so a second destroy finds none: the class's own table names the code.
            destroy = new MsgBaseDestoryEpc { AntennaEnable = 1, HexPassword = "00000000", Filter = destroy.Filter };
            client.SendSynMsg(destroy);
            Assert.Equal(2, destroy.RtCode);
            Assert.Equal("no tag found", destroy.RtMsg);
            client.Close();
        }
    }

    [Fact]
    public void SettingsRoundTripAndTheIdentityAnswers()
    {
        using (var reader = new StandIn("E2000001"))
        {
            var client = Open(reader);
            var set = new MsgBaseSetPower { DicPower = new Dictionary<byte, byte> { { 1, 30 }, { 2, 25 } } };
            client.SendSynMsg(set);
            Assert.Equal(0, set.RtCode);
            var get = new MsgBaseGetPower();
            client.SendSynMsg(get);
            Assert.Equal(30, get.DicPower[1]);
            Assert.Equal(25, get.DicPower[2]);

            client.SendSynMsg(new MsgAppSetWifiOnOff { OnOff = 1 });
            var wifi = new MsgAppGetWifiOnOff();
            client.SendSynMsg(wifi);
            Assert.Equal(1, wifi.OnOff);

            var info = new MsgAppGetReaderInfo();
            client.SendSynMsg(info);
            Assert.Equal("STANDIN00000001", info.Imei);
            var version = new MsgAppGetBaseVersion();
            client.SendSynMsg(version);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, new[] { version.Ver1, version.Ver2, version.Ver3, version.Ver4 });
            client.Close();
        }
    }
}
