/*
 * Decodes the reader's reply to base-category message id 12 into eleven one-byte baseband
 * settings. The constructor starts every field at a sentinel: 254 for baseSpeed and 255 for the
 * other ten. ackUnpack overwrites four leading fields at fixed positions, then any of seven
 * optional fields it finds as tag/value byte pairs. An optional field whose tag is absent from the
 * reply keeps its sentinel value.
 */
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx;

public class MsgBaseGetBaseband : Message
{
    private byte baseSpeed;

    private byte qValue;

    private byte session;

    private byte inventoryFlag;

    /// <summary>
    /// Tari through miller are the optional fields, and each is written only when its tag, 5 to 11
    /// in this order, appears in the reply.
    /// </summary>
    private byte tari;

    private byte dr;

    private byte rtCal;

    private byte trCal;

    private byte pw;

    private byte mDepth;

    private byte miller;

    public byte BaseSpeed
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return baseSpeed;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            baseSpeed = value;
        }
    }

    public byte QValue
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return qValue;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            qValue = value;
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

    public byte Tari
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return tari;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            tari = value;
        }
    }

    /// <summary>
    /// DR, RTcal, TRcal and PW only wrap their fields. A value set here before unpacking is
    /// replaced only if the reply carries the matching tag.
    /// </summary>
    public byte DR
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return dr;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            dr = value;
        }
    }

    public byte RTcal
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return rtCal;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            rtCal = value;
        }
    }

    public byte TRcal
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return trCal;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            trCal = value;
        }
    }

    public byte PW
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return pw;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            pw = value;
        }
    }

    public byte MDepth
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return mDepth;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            mDepth = value;
        }
    }

    public byte Miller
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return miller;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            miller = value;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public MsgBaseGetBaseband()
	{
		// baseSpeed starts at 254 rather than 255, unlike the other ten fields. Any non-empty
		// reply overwrites it, because it is one of the four fixed leading bytes.
		baseSpeed = byte.MaxValue - 1;
		qValue = byte.MaxValue;
		session = byte.MaxValue;
		inventoryFlag = byte.MaxValue;
		tari = byte.MaxValue;
		dr = byte.MaxValue;
		rtCal = byte.MaxValue;
		trCal = byte.MaxValue;
		pw = byte.MaxValue;
		mDepth = byte.MaxValue;
		miller = byte.MaxValue;
		try
		{
			msgType = new MsgType();
			msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
			msgType.msgId = 12;
			w = 0;
		}
		catch
		{
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public override void ackUnpack()
	{
		// A null or empty cData returns without touching any field or RtCode, so the constructor's
		// sentinels stay in place.
		if (cData != null && cData.Length != 0)
		{
			int offset = 0;
			System.Collections.BitArray val = Util.ConvertByteArrayToBitArray(cData);
			// The first four bytes carry no tags: speed, Q value, session and inventory flag, in
			// that order.
			baseSpeed = (byte)Util.CalculateVal(ref val, ref offset, 8);
			qValue = (byte)Util.CalculateVal(ref val, ref offset, 8);
			session = (byte)Util.CalculateVal(ref val, ref offset, 8);
			inventoryFlag = (byte)Util.CalculateVal(ref val, ref offset, 8);
			// Each remaining step reads a tag byte and, for tags 5 to 11, the one value byte after
			// it. Example: an 8-byte reply ending 5, x, 9, y sets tari to x and pw to y, and
			// leaves dr, rtCal, trCal, mDepth and miller at 255.
			while (offset / 8 < cData.Length)
			{
				// A tag outside 5 to 11 matches no case and consumes only its own byte, so the
				// byte after it is taken as the next tag.
				switch ((byte)Util.CalculateVal(ref val, ref offset, 8))
				{
				case 5:
					tari = (byte)Util.CalculateVal(ref val, ref offset, 8);
					break;
				case 6:
					dr = (byte)Util.CalculateVal(ref val, ref offset, 8);
					break;
				case 7:
					rtCal = (byte)Util.CalculateVal(ref val, ref offset, 8);
					break;
				case 8:
					trCal = (byte)Util.CalculateVal(ref val, ref offset, 8);
					break;
				case 9:
					pw = (byte)Util.CalculateVal(ref val, ref offset, 8);
					break;
				case 10:
					mDepth = (byte)Util.CalculateVal(ref val, ref offset, 8);
					break;
				case 11:
					miller = (byte)Util.CalculateVal(ref val, ref offset, 8);
					break;
				}
			}
			// RtCode is set to 0 for any non-empty reply; no status byte is read from the body.
			RtCode = 0;
		}
	}
}
