/*
 * Sends a 32-bit index and an optional data block in an update-type message with id
 * eUpgradeMid.App2, and reads back a five-byte acknowledgement. The caller fills Index and Bdata
 * before pack. ackUnpack then decodes the reply, and Result shows whether the reader's status byte
 * was zero. The layout matches MsgUpgradeApp and MsgUpgradeBaseband; only the message id differs.
 */
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Collections.Generic;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgUpgradeApp2 : Message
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
        public MsgUpgradeApp2()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_UPDATA;
                msgType.msgId = (byte)eUpgradeMid.App2;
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

            // The layout is the 32-bit index, followed, if Bdata is not null, by its 16-bit length
            // and its bytes. Example: index 7 with a 512-byte block packs to 4 + 2 + 512 = 518
            // bytes, while a null block packs to just the 4 index bytes.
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
            // Only a 5-byte reply is decoded: 4 bytes of echoed index, which replace Index, then
            // one status byte, where 0 gives Result true. Any other reply length changes neither
            // Index, Result nor RtCode.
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
