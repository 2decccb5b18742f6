/*
 * Decodes the reader's reply to base-category message id 227 into eight one-byte settings.
 * ackUnpack reads four bytes at fixed positions with no tags and splits the first two into bit
 * fields. The split matches the shifts MsgBaseSetGbBaseband.pack uses to build those bytes. A null
 * or empty reply leaves the constructor's defaults and RtCode untouched.
 */
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx;

public class MsgBaseGetGbBaseband : Message
{
    private byte rateBit7;

    private byte rateBit6;

    private byte rateK;

    private byte rateReverseCoding;

    /// <summary>
    /// cin and ccn share one byte, taking the high and low nibble, so each decoded value lies in 0
    /// to 15.
    /// </summary>
    private byte cin;

    private byte ccn;

    private byte session;

    private byte inventoryFlag;

    public byte RateBit7
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return rateBit7;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            rateBit7 = value;
        }
    }

    public byte RateBit6
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return rateBit6;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            rateBit6 = value;
        }
    }

    public byte RateK
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return rateK;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            rateK = value;
        }
    }

    public byte RateReverseCoding
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return rateReverseCoding;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            rateReverseCoding = value;
        }
    }

    public byte CIN
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return cin;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            cin = value;
        }
    }

    public byte CCN
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return ccn;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            ccn = value;
        }
    }

    public byte Session
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return session;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            session = value;
        }
    }

    public byte InventoryFlag
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return inventoryFlag;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            inventoryFlag = value;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public MsgBaseGetGbBaseband()
	{
		// The defaults match those of MsgBaseSetGbBaseband: cin 4, ccn 3, and 255 for session and
		// inventory flag. The four rate fields start at 0.
		cin = 4;
		ccn = 3;
		session = byte.MaxValue;
		inventoryFlag = byte.MaxValue;
		try
		{
			msgType = new MsgType();
			msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
			msgType.msgId = 227;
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
			System.Collections.BitArray val = Util.ConvertByteArrayToBitArray(cData);
			// The rate byte and the cin/ccn byte come first, then session and inventory flag, each
			// one byte at a fixed position.
			byte rate = (byte)Util.CalculateVal(ref val, ref offset, 8);
			byte cinCcn = (byte)Util.CalculateVal(ref val, ref offset, 8);
			// Example: a rate byte of 0xC9 (binary 1100 1001) gives rateBit7 1 and rateBit6 1. It
			// also gives rateK 2 from bits 2 to 5 (0010) and rateReverseCoding 1 from bits 0 to 1.
			rateBit7 = (byte)((rate >> 7) & 1);
			rateBit6 = (byte)((rate >> 6) & 1);
			rateK = (byte)((rate >> 2) & 0xF);
			rateReverseCoding = (byte)(rate & 3u);
			// A cin/ccn byte of 0x43 splits into cin 4 from the high nibble and ccn 3 from the low
			// nibble, the same values the constructor uses.
			cin = (byte)((cinCcn >> 4) & 0xF);
			ccn = (byte)(cinCcn & 0xFu);
			session = (byte)Util.CalculateVal(ref val, ref offset, 8);
			inventoryFlag = (byte)Util.CalculateVal(ref val, ref offset, 8);
			// RtCode is set to 0 for any non-empty reply, with no status read from the body.
			RtCode = 0;
		}
	}
}
