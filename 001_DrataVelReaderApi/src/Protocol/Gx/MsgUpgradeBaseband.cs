/*
 * Sends a 32-bit index and an optional data block in an update-type message with id
 * eUpgradeMid.Baseband, and decodes the five-byte reply. The caller sets Index and Bdata, calls
 * pack to build cData and w, then calls ackUnpack on the response. Result is then true only if the
 * returned status byte is zero. The wire layout is shared with MsgUpgradeApp and MsgUpgradeApp2.
 */
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Collections.Generic;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgUpgradeBaseband : Message
    {
        private uint index;
        private byte[] bdata;
        private bool result;
        public UInt32 Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }
        public byte[] Bdata
        {
            get
            {
                return bdata;
            }
            set
            {
                bdata = value;
            }
        }
        public bool Result
        {
            get
            {
                return result;
            }
            set
            {
                result = value;
            }
        }
        public MsgUpgradeBaseband()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_UPDATA;
                msgType.msgId = (byte)eUpgradeMid.Baseband;
                w = 0;
            }
            catch (Exception e)
            {
            }
        }
        public override void pack()
        {
            bool[] bits = new bool[8 * BUFFER_SIZE];
            int bitIndex = 0;

            // The index is always written as 4 bytes. When Bdata is non-null, a 16-bit count and
            // the data follow. Example: index 0 with 256 bytes yields 4 + 2 + 256 = 262 bytes; an
            // empty array still adds the 2-byte count of 0.
            Util.ConvertIntToBitArray(index, 32).CopyTo(bits, bitIndex);
            bitIndex += 32;
            if (bdata != null)
            {
                //长度
                Util.ConvertIntToBitArray((UInt32)bdata.Length, 16).CopyTo(bits, bitIndex);
                bitIndex += 16;
                Util.ConvertByteArrayToBitArray(bdata).CopyTo(bits, bitIndex);
                bitIndex += bdata.Length * 8;
            }
            bool[] newBits = new bool[bitIndex];
            Array.Copy(bits, 0, newBits, 0, bitIndex);
            cData = Util.ConvertBitArrayToByteArray(newBits);
            w = cData.Length;
        }
        public override void ackUnpack()
        {
            // The reply must be exactly 5 bytes, an echoed 32-bit index that overwrites Index plus
            // a status byte where 0 means Result is true. Replies of other lengths leave Index,
            // Result and RtCode untouched.
            if (cData != null && cData.Length == 5)
            {
                int index = 0;
                BitArray ba = Util.ConvertByteArrayToBitArray(cData);
                Index = (UInt32)Util.CalculateVal(ref ba, ref index, 32);
                result = (UInt32)Util.CalculateVal(ref ba, ref index, 8) == 0;
                RtCode = 0;

            }
        }
    }
}
