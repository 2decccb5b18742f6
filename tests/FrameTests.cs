using System;
using System.Linq;
using DrataVel.Reader.Api.Protocol.Gx;
using DrataVel.Reader.Api.Utils;
using Xunit;

public class FrameTests
{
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
        Assert.Equal("00000005" + "01" + "02" + "0006", Util.ConvertByteArrayToHexString(msg.cData));
        Assert.Equal(msg.cData.Length, msg.w);

        MsgType type;
        bool report;
        byte[] data;
        Assert.Equal(frame.Length, Message.unpackFrame(frame, frame.Length, out type, out report, out data));
        Assert.Equal(EnumG.MSG_TYPE_BIT_BASE, type.mt_8_11);
        Assert.Equal((byte)eBaseMid.InventoryEpc, type.msgId);
        Assert.False(report);
        Assert.Equal(msg.cData, data);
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
        Assert.Equal(0, Message.unpackFrame(good, good.Length - 1, out type, out report, out data));
        Assert.Null(type);
    }
}
