/*
 * Decodes the reader's reply to base-category message id 8 into a map from a one-byte key to a
 * 16-bit value. The constructor fixes the message type. ackUnpack then reads cData as back-to-back
 * 3-byte records, one key byte and two value bytes each, and sets RtCode to 0 once a non-empty
 * reply is read.
 */
using DrataVel.Reader.Api.Utils;
using System.Collections.Generic;

namespace DrataVel.Reader.Api.Protocol.Gx;

public class MsgBaseGetAntennaHub : Message
{
    private Dictionary<byte, ushort> dicHub;

    public Dictionary<byte, ushort> DicHub
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return dicHub;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            dicHub = value;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public MsgBaseGetAntennaHub()
	{
		try
		{
			msgType = new MsgType();
			msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
			msgType.msgId = 8;
			w = 0;
		}
		catch
		{
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public override void ackUnpack()
	{
		if (cData == null || cData.Length == 0)
		{
			return;
		}
		int offset = 0;
		System.Collections.BitArray bits = Util.ConvertByteArrayToBitArray(cData);
		// Integer division drops any 1 or 2 trailing bytes, so a 7-byte reply yields 2 records.
		int count = cData.Length / 3;
		for (int i = 0; i < count; i++)
		{
			byte key = (byte)Util.CalculateVal(ref bits, ref offset, 8);
			ushort value = (ushort)Util.CalculateVal(ref bits, ref offset, 16);
			if (dicHub == null)
			{
				dicHub = new Dictionary<byte, ushort>();
			}
			// The map is never cleared, so Add throws on a key already present, whether it repeats
			// within this reply or was left by an earlier unpack.
			dicHub.Add(key, value);
		}
		RtCode = 0;
	}
}
