/*
 * Exercises GClient's other reader jobs against a StandIn whose tags are written
 * EPC/TID/user-data, with the later parts optional. The jobs are the other protocols' inventories,
 * EPC write, kill and erase, GB and GJB writes, settings round trips, identity queries, an upgrade
 * packet and an antenna check. Open connects a new client each time. Inventory runs one round on
 * its own connection and returns the logged strings in arrival order, so tags changed through one
 * client are read back through another. Several assertions depend on the reader keeping those
 * changes between connections.
 */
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
    /// <summary>
    /// Fails the test at once if the connection is refused, so callers always get a connected
    /// client.
    /// </summary>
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
        // A hybrid round ends with both an EPC Over and a 6B Over, so it waits for two signals;
        // every other inventory waits for one.
        var over = new CountdownEvent(inventory is MsgBaseInventoryHybrid ? 2 : 1);
        // The hook gets an action that appends to seen under a lock, and an action that counts
        // over down.
        hook(client, tag => { lock (seen) seen.Add(tag); }, () => over.Signal());
        client.SendSynMsg(inventory);
        Assert.Equal(0, inventory.RtCode);
        // If no Over arrives within 3 s, the failure names the message type that sent none.
        Assert.True(over.Wait(3000), inventory.GetType().Name + " sent no Over report");
        client.Close();
        return seen;
    }

    [Fact]
    public void EachTagProtocolsInventoryReportsTheTagsThenOver()
    {
        // The first tag has EPC E2000001, TID E28011000000000A and user data 0011. The second has
        // no user data, which the 6B log shows as nothing after the colon.
        using (var reader = new StandIn("E2000001/E28011000000000A/0011,E2000002/E28011000000000B"))
        {
            string[] epcs = { "E2000001@1", "E2000002@1" };
            // The 6B logs are read for their TID and user data, not for an EPC.
            Assert.Equal(new[] { "E28011000000000A:0011", "E28011000000000B:" }, Inventory(reader, new MsgBaseInventory6b { AntennaEnable = 1 },
                (c, log, over) => { c.OnEncapedTag6bLog += m => log(m.logBase6bInfo.Tid + ":" + m.logBase6bInfo.Userdata); c.OnEncapedTag6bOver += m => over(); }));
            Assert.Equal(new[] { "E2000001:E28011000000000A", "E2000002:E28011000000000B" }, Inventory(reader, new MsgBaseInventoryGb { AntennaEnable = 1 },
                (c, log, over) => { c.OnEncapedTagGbLog += m => log(m.logBaseGbInfo.Epc + ":" + m.logBaseGbInfo.Tid); c.OnEncapedTagGbOver += m => over(); }));
            Assert.Equal(epcs, Inventory(reader, new MsgBaseInventoryGJb { AntennaEnable = 1 },
                (c, log, over) => { c.OnEncapedTagGJbLog += m => log(m.logBaseGJbInfo.Epc + "@" + m.logBaseGJbInfo.AntId); c.OnEncapedTagGJbOver += m => over(); }));
            Action<GClient, Action<string>, Action> tl = (c, log, over) => { c.OnEncapedTagTlLog += m => log(m.logBaseTlInfo.Epc + "@" + m.logBaseTlInfo.AntId); c.OnEncapedTagTlOver += m => over(); };
            Assert.Equal(epcs, Inventory(reader, new MsgBaseInventoryTl { AntennaEnable = 1 }, tl));
            Assert.Equal(epcs, Inventory(reader, new MsgBaseInventory6d { AntennaEnable = 1 },
                (c, log, over) => { c.OnEncapedTag6dLog += m => log(m.logBase6dInfo.Epc + "@" + m.logBase6dInfo.AntId); c.OnEncapedTag6dOver += m => over(); }));
            // Hybrid logs arrive tag by tag, each tag's EPC and then its TID.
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
            // The EPC bank's first 32 bits are its CRC and PC words, so the EPC begins at bit 32;
            // this filter picks the tag whose EPC is E2000002.
            var filter = new ParamEpcFilter { Area = (byte)eParamFilterArea.EPC, BitStart = 32, HexData = "E2000002", BitLength = 32 };
            // Start counts words, and word 2 is bit 32, where the EPC begins, so AB000002 replaces
            // E2000002.
            var write = new MsgBaseWriteEpc { AntennaEnable = 1, Area = (byte)eEpcWriteArea.Epc, Start = 2, HexWriteData = "AB000002", Filter = filter };
            client.SendSynMsg(write);
            Assert.Equal(0, write.RtCode);
            // The inventory runs on its own connection, so seeing the new EPC shows that the
            // reader kept the write.
            Assert.Equal(new[] { "E2000001", "AB000002" }, Inventory(reader, new MsgBaseInventoryEpc { AntennaEnable = 1 }, epc));

            var destroy = new MsgBaseDestoryEpc { AntennaEnable = 1, HexPassword = "00000000", Filter = new ParamEpcFilter { Area = (byte)eParamFilterArea.EPC, BitStart = 32, HexData = "E2000001", BitLength = 32 } };
            client.SendSynMsg(destroy);
            Assert.Equal(0, destroy.RtCode);
            Assert.Equal("Success", destroy.RtMsg);
            Assert.Equal(new[] { "AB000002" }, Inventory(reader, new MsgBaseInventoryEpc { AntennaEnable = 1 }, epc));

            // The tag is gone, so a second destroy fails: the class's own table names the code.
            destroy = new MsgBaseDestoryEpc { AntennaEnable = 1, HexPassword = "00000000", Filter = destroy.Filter };
            client.SendSynMsg(destroy);
            Assert.Equal(2, destroy.RtCode);
            Assert.Equal("tags operate failed", destroy.RtMsg);
            // Write data that is not hex is refused, not dropped for the earlier data.
            Assert.Throws<FormatException>(() => write.HexWriteData = "AB0");
            client.Close();
        }
    }

    [Fact]
    public void SettingsRoundTripAndTheIdentityAnswers()
    {
        using (var reader = new StandIn("E2000001"))
        {
            var client = Open(reader);
            // Power is a map from antenna to value: 30 on antenna 1 and 25 on antenna 2.
            var set = new MsgBaseSetPower { DicPower = new Dictionary<byte, byte> { { 1, 30 }, { 2, 25 } }, IsPersistence = 0 };
            client.SendSynMsg(set);
            Assert.Equal(0, set.RtCode);
            var get = new MsgBaseGetPower();
            client.SendSynMsg(get);
            Assert.Equal(new Dictionary<byte, byte> { { 1, 30 }, { 2, 25 } }, get.DicPower);

            // The Set sends the channels after a parameter id, the Get reads them in place.
            client.SendSynMsg(new MsgBaseSetFrequency { ListFreqCursor = new List<byte> { 3, 7, 9 } });
            var frequency = new MsgBaseGetFrequency();
            client.SendSynMsg(frequency);
            // The Get yields the cursors as a byte array, compared in order.
            Assert.Equal(new byte[] { 3, 7, 9 }, frequency.ListFreqCursor);

            // The reader's clock keeps milliseconds, whatever the culture's decimal separator.
            var time = new DateTime(2026, 7, 1, 12, 0, 0, 50);
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as its decimal separator. The culture is restored in finally, so
            // later code runs under the old culture even if the send throws.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try { client.SendSynMsg(new MsgAppSetReaderTime { SystemTime = time }); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
            var clock = new MsgAppGetReaderTime();
            client.SendSynMsg(clock);
            // Equality includes the 50 ms, so a send that drops or garbles the fraction fails
            // here.
            Assert.Equal(time, clock.SystemTime);

            var info = new MsgAppGetReaderInfo();
            client.SendSynMsg(info);
            Assert.Equal("STANDIN00000001", info.Imei);
            var version = new MsgAppGetBaseVersion();
            client.SendSynMsg(version);
            // This reader answers version 1.2.3.4.
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, new[] { version.Ver1, version.Ver2, version.Ver3, version.Ver4 });
            client.Close();
        }
    }

    [Fact]
    public void UpgradePacketsAndTestQueriesAreAcknowledgedWithTheirFields()
    {
        using (var reader = new StandIn("E2000001"))
        {
            var client = Open(reader);
            var upgrade = new MsgUpgradeApp { Index = 9, Bdata = new byte[] { 1, 2, 3 } };
            client.SendSynMsg(upgrade);
            Assert.Equal(0, upgrade.RtCode);
            // The reply echoes the packet index 9 and a true Result.
            Assert.Equal(9u, upgrade.Index);
            Assert.True(upgrade.Result);

            var check = new MsgTestAntConnectCheck();
            client.SendSynMsg(check);
            Assert.Equal(0, check.RtCode);
            // This reader reports 4 antennas.
            Assert.Equal(4, check.AntCount);
            client.Close();
        }
    }

    [Fact]
    public void GbAndGjbAreasReachTheirBanksEraseZeroesAndAShortWriteIsAParameterError()
    {
        using (var reader = new StandIn("E2000001/E28011000000000A/00112233,E2000002/E28011000000000B/44556677"))
        {
            var client = Open(reader);
            // Writes CAFE to user-data word 1. The TID filter (64 bits from bit 0) finds the tag
            // even though its EPC changes below.
            var gb = new MsgBaseWriteGb { AntennaEnable = 1, Area = (byte)eGbWriteArea.Userdata, Start = 1, HexWriteData = "CAFE",
                Filter = new ParamEpcFilter { Area = (byte)eParamGbFilterArea.TID, BitStart = 0, HexData = "E28011000000000A", BitLength = 64 } };
            client.SendSynMsg(gb);
            Assert.Equal(0, gb.RtCode);
            // The GJB EPC area starts with its length word: 2 words, then the EPC.
            var gjb = new MsgBaseWriteGJb { AntennaEnable = 1, Area = (byte)eGJbWriteArea.Epc, Start = 0, HexWriteData = "0200AABBCCDD",
                Filter = new ParamEpcFilter { Area = (byte)eParamGJbFilterArea.TID, BitStart = 0, HexData = "E28011000000000A", BitLength = 64 } };
            client.SendSynMsg(gjb);
            Assert.Equal(0, gjb.RtCode);
            // Area 3, Start 0 and Len 1 clear user-data word 0. 00112233 became 0011CAFE after the
            // GB write and becomes 0000CAFE here.
            var erase = new MsgBaseEraseEpc { AntennaEnable = 1, Area = 3, Start = 0, Len = 1,
                Filter = new ParamEpcFilter { Area = (byte)eParamFilterArea.EPC, BitStart = 32, HexData = "AABBCCDD", BitLength = 32 } };
            client.SendSynMsg(erase);
            Assert.Equal(0, erase.RtCode);
            // No data: the filter that follows must not be written as data.
            var empty = new MsgBaseWriteEpc { AntennaEnable = 1, Area = 3, Start = 0, Filter = erase.Filter };
            client.SendSynMsg(empty);
            // RtCode 1 is the parameter error that the test name refers to.
            Assert.Equal(1, empty.RtCode);
            // Inventory opens its own connection, so this client can be closed first.
            client.Close();

            // The second tag keeps its EPC and user data; only the first tag changed.
            Assert.Equal(new[] { "AABBCCDD:0000CAFE", "E2000002:44556677" }, Inventory(reader, new MsgBaseInventoryEpc { AntennaEnable = 1 },
                (c, log, over) => { c.OnEncapedTagEpcLog += m => log(m.logBaseEpcInfo.Epc + ":" + m.logBaseEpcInfo.Userdata); c.OnEncapedTagEpcOver += m => over(); }));
        }
    }
}
