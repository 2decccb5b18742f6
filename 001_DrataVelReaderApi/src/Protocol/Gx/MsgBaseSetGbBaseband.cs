/*
 * Builds the request body for base-category message id 226 from eight settings and reads the
 * reader's one-byte status reply. pack folds the four rate fields into one byte and cin/ccn into
 * another. It then writes those two bytes, session and inventory flag as tag/value pairs with tags
 * 1 to 4, skipping any whose value is 255, so cData holds only the pairs it emits. ackUnpack turns
 * a single status byte into RtCode and, for codes 0 to 5, a matching RtMsg text.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections.Generic;

namespace DrataVel.Reader.Api.Protocol.Gx;

public class MsgBaseSetGbBaseband : Message
{
    private byte rateBit7;

    private byte rateBit6;

    private byte rateK;

    private byte rateReverseCoding;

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
    public MsgBaseSetGbBaseband()
	{
		// With cin 4 and ccn 3 the code byte is 0x43, so it is sent unless changed. Session and
		// inventory flag at 255 stay out of the body until they are set.
		cin = 4;
		ccn = 3;
		session = 255;
		inventoryFlag = 255;
		try
		{
			msgType = new MsgType();
			msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
			msgType.msgId = 226;
			w = 0;
		}
		catch
		{
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public override void pack()
	{
		// A scratch bit buffer sized from BUFFER_SIZE; index counts the bits written, and the
		// buffer is trimmed to that count at the end.
		bool[] bits = new bool[BUFFER_SIZE * 8];
		int index = 0;
		byte rateByte = 0;
		// Fields are ORed in without masking, so keep rateK within 0 to 15 and each flag at 0 or
		// 1, or they overlap neighbouring bits. Example: rateBit7 1, rateBit6 0, rateK 2 and
		// rateReverseCoding 1 give 0x80 | 0x08 | 0x01 = 0x89.
		rateByte = (byte)(rateByte | (rateBit7 << 7));
		rateByte = (byte)(rateByte | (rateBit6 << 6));
		rateByte = (byte)(rateByte | (rateK << 2));
		rateByte |= rateReverseCoding;
		byte codingByte = 0;
		codingByte = (byte)(codingByte | (cin << 4));
		codingByte |= ccn;
		// A value of 255 means not set. The rate byte reaches 255 only with both flags at 1, rateK
		// 15 and rateReverseCoding 3. With all rate fields at their default 0 the byte is 0 and is
		// sent.
		if (byte.MaxValue != rateByte)
		{
			Util.ConvertIntToBitArray(1u, 8).CopyTo(bits, index);
			index += 8;
			Util.ConvertIntToBitArray(rateByte, 8).CopyTo(bits, index);
			index += 8;
		}
		// The same rule applies to the code byte, which is 255 only when cin and ccn are both 15.
		if (byte.MaxValue != codingByte)
		{
			Util.ConvertIntToBitArray(2u, 8).CopyTo(bits, index);
			index += 8;
			Util.ConvertIntToBitArray(codingByte, 8).CopyTo(bits, index);
			index += 8;
		}
		if (byte.MaxValue != session)
		{
			Util.ConvertIntToBitArray(3u, 8).CopyTo(bits, index);
			index += 8;
			Util.ConvertIntToBitArray(session, 8).CopyTo(bits, index);
			index += 8;
		}
		if (byte.MaxValue != inventoryFlag)
		{
			Util.ConvertIntToBitArray(4u, 8).CopyTo(bits, index);
			index += 8;
			Util.ConvertIntToBitArray(inventoryFlag, 8).CopyTo(bits, index);
			index += 8;
		}
		// Trimming to index leaves two bytes per emitted pair. A default instance emits tag 1 with
		// rate byte 0 and tag 2 with code byte 67, four bytes in all.
		bool[] newBits = new bool[index];
		Array.Copy(bits, 0, newBits, 0, index);
		cData = Util.ConvertBitArrayToByteArray(newBits);
		w = cData.Length;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public override void ackUnpack()
	{
		// Maps status codes 0 to 5 to message texts; the table is rebuilt on each call.
		Dictionary<byte, string> dictionary = new Dictionary<byte, string>
		{
			{ 0, ProtectedStrings.Get(3110) },
			{ 1, ProtectedStrings.Get(4576) },
			{ 2, ProtectedStrings.Get(4648) },
			{ 3, ProtectedStrings.Get(4700) },
			{ 4, ProtectedStrings.Get(3334) },
			{ 5, ProtectedStrings.Get(4756) }
		};
		// Only a reply of exactly one byte is read, and any other length leaves RtCode and RtMsg
		// unchanged. A code outside 0 to 5 sets RtCode but keeps the previous RtMsg.
		if (cData != null && cData.Length == 1)
		{
			RtCode = cData[0];
			if (dictionary.ContainsKey(RtCode))
			{
				RtMsg = dictionary[RtCode];
			}
		}
	}
}
