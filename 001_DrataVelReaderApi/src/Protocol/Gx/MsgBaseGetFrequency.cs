/*
 * Decodes the reader's reply to base-category message id 6 into a frequency mode and a list of
 * one-byte cursor entries. ackUnpack reads a mode byte. If more bytes follow, it reads a 16-bit
 * count and then that many single bytes. RtCode becomes 0 for any non-empty reply.
 */
using DrataVel.Reader.Api.Utils;
using System.Collections.Generic;

namespace DrataVel.Reader.Api.Protocol.Gx;

public class MsgBaseGetFrequency : Message
{
    private bool automatically;

    private byte autoIndex;

    private List<byte> listFreqCursor;

    public bool Automatically
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return automatically;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            automatically = value;
        }
    }

    public byte AutoIndex
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return autoIndex;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            autoIndex = value;
        }
    }

    public List<byte> ListFreqCursor
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return listFreqCursor;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            listFreqCursor = value;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public MsgBaseGetFrequency()
	{
		try
		{
			msgType = new MsgType();
			msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
			msgType.msgId = 6;
			w = 0;
		}
		catch
		{
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public override void ackUnpack()
	{
		if (cData != null && cData.Length != 0)
		{
			int offset = 0;
			System.Collections.BitArray bits = Util.ConvertByteArrayToBitArray(cData);
			byte mode = (byte)Util.CalculateVal(ref bits, ref offset, 8);
			// autoIndex keeps the raw mode byte, while automatically is true only when that byte
			// is 0. A mode of 3 gives AutoIndex 3 and Automatically false.
			autoIndex = mode;
			automatically = mode == 0;
			// offset is in bits, so after the mode byte this tests whether a second byte exists. A
			// 1-byte reply leaves listFreqCursor as it was, which is null if it was never set.
			if (offset < cData.Length * 8)
			{
				// The count is a 16-bit field.
				ushort count = (ushort)Util.CalculateVal(ref bits, ref offset, 16);
				// A fresh list replaces any earlier one, so a second unpack does not append to it.
				// A count of 0 gives an empty list rather than null.
				listFreqCursor = new List<byte>();
				for (int i = 0; i < count; i++)
				{
					byte item = (byte)Util.CalculateVal(ref bits, ref offset, 8);
					listFreqCursor.Add(item);
				}
			}
			RtCode = 0;
		}
	}
}
