/*
 * Decodes the reader's reply to base-category message id 14 into an on/off byte and two 16-bit
 * times. ackUnpack reads a leading byte and a 16-bit value at fixed positions. It then scans the
 * rest as tags, where only tag 1, followed by 16 bits, is recognised. RtCode becomes 0 after a
 * non-empty reply; an empty reply leaves every field and RtCode untouched.
 */
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx;

public class MsgBaseGetAutoDormancy : Message
{
    private byte onOff;

    private ushort freeTime;

    private ushort inventoryTime;

    public byte OnOff
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return onOff;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            onOff = value;
        }
    }

    public ushort FreeTime
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return freeTime;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            freeTime = value;
        }
    }

    public ushort InventoryTime
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return inventoryTime;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set
        {
            inventoryTime = value;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public MsgBaseGetAutoDormancy()
	{
		try
		{
			msgType = new MsgType();
			msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
			msgType.msgId = 14;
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
			onOff = (byte)Util.CalculateVal(ref val, ref offset, 8);
			freeTime = (ushort)Util.CalculateVal(ref val, ref offset, 16);
			// offset counts bits, so offset / 8 is the index of the next unread byte, and the loop
			// runs until every byte of cData has been consumed.
			while (offset / 8 < cData.Length)
			{
				// Any other tag consumes only its own byte, so the byte after it is read as a tag
				// too. A 3-byte reply never enters the loop and leaves inventoryTime at its
				// previous value.
				if ((byte)Util.CalculateVal(ref val, ref offset, 8) == 1)
				{
					inventoryTime = (ushort)Util.CalculateVal(ref val, ref offset, 16);
				}
			}
			RtCode = 0;
		}
	}
}
