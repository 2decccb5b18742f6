/*
 * Checks the protocol's framing and field packing with no reader involved, by comparing packed or
 * parsed bytes as hex strings. Frame builds a frame by hand so that unpackFrame's CRC check, its
 * resync over junk and its wait on partial input can be tested against known bytes. Unpack feeds
 * bare payloads into a message's reply parser. GClientTests reuses Frame to build a report that
 * its listener sends.
 */
using System;
using System.Linq;
using DrataVel.Reader.Api.Protocol.Gx;
using DrataVel.Reader.Api.Utils;
using Xunit;

public class FrameTests
{
    /// <summary>
    /// Lays a frame out byte by byte: 0x5A, a zero, 0x01, the category with 0x10 set for a report,
    /// the id, the data length big-endian, the data, then a CRC-16 high byte first. Category 0x02,
    /// id 0xFF and no data give the head 5A000102FF0000 that the stop frame below has.
    /// </summary>
    internal static byte[] Frame(int category, byte id, bool report, byte[] data)
    {
        byte[] frame = new byte[9 + data.Length];
        frame[0] = 0x5A;
        frame[2] = 0x01;
        frame[3] = (byte)(category | (report ? 0x10 : 0));
        frame[4] = id;
        frame[5] = (byte)(data.Length >> 8);
        frame[6] = (byte)data.Length;
        data.CopyTo(frame, 7);
        // The CRC skips the 0x5A header: it starts at index 1 and covers the 6 header bytes plus
        // the data, so with one data byte it spans indices 1 to 7.
        ushort crc = Util.Crc16(frame, 1, 6 + data.Length);
        frame[7 + data.Length] = (byte)(crc >> 8);
        frame[8 + data.Length] = (byte)crc;
        return frame;
    }

    [Fact]
    public void StopFrameIsTheProtocolsOwn()
    {
        Assert.Equal("5A000102FF0000885A", Util.ConvertByteArrayToHexString(new MsgBaseStop().toFrame()));
    }

    [Fact]
    public void InventoryPacksItsFieldsAndItsFrameDecodesBack()
    {
        var msg = new MsgBaseInventoryEpc { AntennaEnable = eAntennaNo._1 | eAntennaNo._3, InventoryMode = 1, ReadTid = new ParamEpcReadTid { Mode = 0, Len = 6 } };
        byte[] frame = msg.toFrame();
        // The mask _1|_3 packs as the 4-byte 00000005, then mode 01, then 02 ahead of the TID
        // read's mode 00 and length 06.
        Assert.Equal("00000005" + "01" + "02" + "0006", Util.ConvertByteArrayToHexString(msg.cData));
        Assert.Equal(msg.cData.Length, msg.w);

        MsgType type;
        bool report;
        byte[] data;
        // unpackFrame returns the count of bytes it consumed, here the whole frame.
        Assert.Equal(frame.Length, Message.unpackFrame(frame, frame.Length, out type, out report, out data));
        Assert.Equal(EnumG.MSG_TYPE_BIT_BASE, type.mt_8_11);
        Assert.Equal((byte)eBaseMid.InventoryEpc, type.msgId);
        Assert.False(report);
        Assert.Equal(msg.cData, data);
    }

    [Fact]
    public void CommandsPackTheFieldsTheyAreGiven()
    {
        // IPv6 server mode sends the IPv6 port; IPv6 client mode sends the address's 16 bytes.
        var server = new MsgAppSetTcpMode { TcpMode = 2, ServerPort = 8160, ServerPortV6 = 8161 };
        server.pack();
        // 0x1FE1 is 8161, the IPv6 port; ServerPort 8160 is not packed in mode 2.
        Assert.Equal("02" + "04" + "1FE1", Util.ConvertByteArrayToHexString(server.cData));
        var client = new MsgAppSetTcpMode { TcpMode = 3, ClientIpV6 = "fe80::1", ClientPortV6 = 9090 };
        client.pack();
        Assert.Equal("03" + "05" + "FE800000000000000000000000000001" + "06" + "2382", Util.ConvertByteArrayToHexString(client.cData));

        // A filter with its target/action byte reads back what it wrote.
        var filter = new ParamEpcFilterPre { Target = 2, Action = 5, Area = 1, BitStart = 32, BitLength = 16, HexData = "E200" };
        var back = new ParamEpcFilterPre(filter.toBytes());
        Assert.Equal(new object[] { (byte)2, (byte)5, (byte)1, (ushort)32, (byte)16, "E200" }, new object[] { back.Target, back.Action, back.Area, back.BitStart, back.BitLength, back.HexData });
    }

    private static T Unpack<T>(T message, string hex) where T : Message
    {
        // Sets the payload directly and parses it as a reply with no framing, so each case below
        // gives only data bytes.
        message.cData = Util.ConvertHexStringToByteArray(hex);
        message.ackUnpack();
        return message;
    }

    [Fact]
    public void RepliesAndReportsReadEveryFieldTheyCarry()
    {
        // A 6D tag's time: 1600000000 s and 5000 us, 5 ms past the second.
        Assert.Equal(1600000000.005, Unpack(new LogBase6dInfo(), "0002E200" + "01" + "07" + "5F5E1000" + "00001388").Microseconds, 3);
        // Antennas 17 to 32 count under 0x30 to 0x3F.
        var group = Unpack(new LogBaseEpcGroupReport(), "0002E200" + "3000" + "30" + "00000007" + "3F" + "00000009");
        Assert.Equal(new uint[] { 7, 9 }, new[] { group.Ant17, group.Ant32 });
        // The USB keyboard's repeat interval (item 5), then its switch (item 1).
        var keyboard = Unpack(new MsgAppUsbKeyboard(), "00" + "0500C8" + "0101");
        // The item-5 value 0x00C8 gives the interval 200.
        Assert.Equal(new ushort[] { 200, 1 }, new ushort[] { keyboard.RepeatInterval, keyboard.OnOff });
        // GJB SIM encrypt and decrypt answer their data after the PID and result.
        Assert.Equal("112233", Unpack(new MsgBaseEncryptSimGJB(), "04" + "00" + "112233").SEcryptRt);
        Assert.Equal("AABB", Unpack(new MsgBaseEncryptSimGJB(), "05" + "00" + "AABB").SDecryptRt);
        // Replies shorter than the full layout: the log switches with one item, a 6B lock whose
        // error index has no value.
        Assert.Equal(0, Unpack(new MsgBaseLogOnOff(), "00" + "0101").RtCode);
        Assert.Equal(0, Unpack(new MsgBaseLock6b(), "00" + "01").RtCode);
    }

    [Fact]
    public void BadCrcIsSkippedAndTheNextGoodFrameTaken()
    {
        byte[] bad = Frame(0x02, 0xFF, false, new byte[] { 7 });
        bad[bad.Length - 1] ^= 0xFF;
        byte[] good = Frame(0x02, 0xFF, false, new byte[] { 0 });
        byte[] stream = new byte[] { 0, 0 }.Concat(bad).Concat(good).ToArray();

        MsgType type;
        bool report;
        byte[] data;
        // The two stray bytes and the frame with the corrupted CRC are passed over; the count
        // returned runs to the end of the good frame, which is the whole stream.
        Assert.Equal(stream.Length, Message.unpackFrame(stream, stream.Length, out type, out report, out data));
        Assert.Equal(new byte[] { 0 }, data);
    }

    [Fact]
    public void PartialFrameWaitsForTheRest()
    {
        byte[] good = Frame(0x02, 0xFF, false, new byte[] { 0 });
        MsgType type;
        bool report;
        byte[] data;
        // One byte short, nothing is consumed: it returns 0 and leaves type null.
        Assert.Equal(0, Message.unpackFrame(good, good.Length - 1, out type, out report, out data));
        Assert.Null(type);
    }
}
