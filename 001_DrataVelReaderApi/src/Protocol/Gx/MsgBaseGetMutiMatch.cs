/*
 * Builds a base-type request that carries a 32-bit index, and decodes the reply into that index
 * plus an optional EPC filter. pack fills cData and sets w to its byte count. ackUnpack then reads
 * the reply cData back into Index and Filter and sets RtCode to 0.
 */
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Collections.Generic;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgBaseGetMutiMatch : Message
    {
        private uint index;
        private ParamEpcFilter filter;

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

        public ParamEpcFilter Filter
        {
            get
            {
                return filter;
            }

            set
            {
                filter = value;
            }
        }

        public MsgBaseGetMutiMatch()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = (byte)eBaseMid.MutiMatchGet;
                w = 0;
            }
            catch (Exception e)
            { }
        }

        public override void pack()
        {
            // The scratch bit buffer is sized from BUFFER_SIZE, and only the first bitIndex bits
            // are kept, so the body here is exactly four bytes.
            bool[] bits = new bool[BUFFER_SIZE * 8];
            int bitIndex = 0;
            Util.ConvertIntToBitArray(index, 32).CopyTo(bits, bitIndex);
            bitIndex += 32;

            bool[] newBits = new bool[bitIndex];
            Array.Copy(bits, 0, newBits, 0, bitIndex);

            cData = Util.ConvertBitArrayToByteArray(newBits);
            w = cData.Length;

        }
        public override void ackUnpack()
        {
            if (cData != null && cData.Length > 0)
            {
                // The reply is a 32-bit index, then a 16-bit filter length, then that many filter
                // bytes; each CalculateVal call moves index past the bits it read.
                int index = 0;
                BitArray ba = Util.ConvertByteArrayToBitArray(cData);
                this.index = (UInt32)Util.CalculateVal(ref ba, ref index, 32);

                UInt16 len = (UInt16)Util.CalculateVal(ref ba, ref index, 16);

                if (len > 0)
                {
                    byte[] temp = new byte[len];

                    // After 48 bits, index / 8 is 6, so with len 10 the filter is bytes 6 to 15 of
                    // cData. A len of 0 leaves Filter as it was.
                    Array.Copy(this.cData, index / 8, temp, 0, len);
                    filter = new ParamEpcFilter(temp);
                }

                index += 8 * len;
                RtCode = 0;
            }
        }
    }
}
