/*
 * Sends a 32-bit index and an optional data block in an update-type message with id
 * eUpgradeMid.App, and reads back a five-byte acknowledgement. The caller sets Index and Bdata and
 * calls pack. ackUnpack then runs on the reply, and Result reports whether the reader's status
 * byte was zero. MsgUpgradeApp2 and MsgUpgradeBaseband use the same layout under other message
 * ids.
 */
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Collections.Generic;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgUpgradeApp : Message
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
        public MsgUpgradeApp()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_UPDATA;
                msgType.msgId = (byte)eUpgradeMid.App;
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

            // The body is the 32-bit index, then, when Bdata is set, a 16-bit byte count and the
            // bytes themselves. Example: index 3 with 1024 bytes gives 4 + 2 + 1024 = 1030 bytes,
            // a null Bdata gives 4 bytes, and an empty array gives 6 bytes with a count of 0.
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
            // The acknowledgement must be exactly 5 bytes: the index echoed back, which overwrites
            // Index, and a status byte where 0 sets Result to true and any other value sets it to
            // false. Replies of other lengths leave Index, Result and RtCode unchanged.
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
