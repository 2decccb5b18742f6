/*
 * Builds the request body for message id 0xa0 from an antenna mask, an inventory mode byte and up
 * to four optional parameter blocks, and decodes the one-byte status of its reply. pack writes the
 * fixed fields first. It then writes each non-null parameter object as a tagged, length-prefixed
 * block in a fixed order (EPC, 6b, Gb, Gjb) and trims the result into cData. The parameter objects
 * serialize themselves through toBytes, so their content must be set before pack runs. ackUnpack
 * maps the reply code to text in RtMsg.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class MsgBaseInventoryHybrid : Message
    {
        private UInt32 antennaEnable;
        private byte inventoryMode;
        /// <summary>
        /// Each of the four parameter fields is optional. A null field leaves its block out of the
        /// body entirely, whereas an empty one still sends a header.
        /// </summary>
        private ParamHybridEpc hybridEpc;
        private ParamHybrid6b hybrid6b;
        private ParamHybridGb hybridGb;
        private ParamHybridGjb hybridGjb;

        public UInt32 AntennaEnable
        {
            get { return antennaEnable; }
            set { antennaEnable = value; }
        }

        public byte InventoryMode
        {
            get { return inventoryMode; }
            set { inventoryMode = value; }
        }

        public ParamHybridEpc HybridEpc
        {
            get { return hybridEpc; }
            set { hybridEpc = value; }
        }

        public ParamHybrid6b Hybrid6b
        {
            get { return hybrid6b; }
            set { hybrid6b = value; }
        }

        public ParamHybridGb HybridGb
        {
            get { return hybridGb; }
            set { hybridGb = value; }
        }

        public ParamHybridGjb HybridGjb
        {
            get { return hybridGjb; }
            set { hybridGjb = value; }
        }

        public MsgBaseInventoryHybrid()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = 0xa0;
                w = 0;
            }
            catch
            { }
        }

        public override void pack()
        {
            bool[] buf = new bool[8 * BUFFER_SIZE];
            int index = 0;
            Util.ConvertIntToBitArray(antennaEnable, 32).CopyTo(buf, index);
            index += 32;
            // The mode byte sits right after the 32-bit mask, so the first parameter block starts
            // at byte offset 5.
            Util.ConvertIntToBitArray(inventoryMode, 8).CopyTo(buf, index);
            index += 8;
            // The EPC block uses tag 0x01: one tag byte, a 16-bit byte count, then the bytes. A
            // 3-byte EPC parameter alone gives a body of 4+1+1+2+3 = 11 bytes.
            if (null != hybridEpc)
            {
                byte[] epcbyte = hybridEpc.toBytes();
                if ((null != epcbyte) && (0 != epcbyte.Length))
                {
                    Util.ConvertIntToBitArray(0x01, 8).CopyTo(buf, index);
                    index += 8;
                    Util.ConvertIntToBitArray((uint)epcbyte.Length, 16).CopyTo(buf, index);
                    index += 16;
                    Util.ConvertByteArrayToBitArray(epcbyte).CopyTo(buf, index);
                    index += 8 * epcbyte.Length;
                }
                else
                {
                    // A null or empty toBytes result still sends the tag with a zero length, 3
                    // bytes in total, so the block is present but empty.
                    Util.ConvertIntToBitArray(0x01, 8).CopyTo(buf, index);
                    index += 8;
                    Util.ConvertIntToBitArray(0x00, 16).CopyTo(buf, index);
                    index += 16;
                }
            }

            // The 6b block uses tag 0x02 and the same header and empty-case rule as the EPC block.
            // It follows the EPC block when both are set.
            if (null != hybrid6b)
            {
                byte[] _6bbyte = hybrid6b.toBytes();
                if ((null != _6bbyte) && (0 != _6bbyte.Length))
                {
                    Util.ConvertIntToBitArray(0x02, 8).CopyTo(buf, index);
                    index += 8;
                    Util.ConvertIntToBitArray((uint)_6bbyte.Length, 16).CopyTo(buf, index);
                    index += 16;
                    Util.ConvertByteArrayToBitArray(_6bbyte).CopyTo(buf, index);
                    index += 8 * _6bbyte.Length;
                }
                else
                {
                    Util.ConvertIntToBitArray(0x02, 8).CopyTo(buf, index);
                    index += 8;
                    Util.ConvertIntToBitArray(0x00, 16).CopyTo(buf, index);
                    index += 16;
                }
            }

            // The Gb block uses tag 0x03, with the same header and empty-case rule, and follows
            // any EPC and 6b blocks.
            if (null != hybridGb)
            {
                byte[] _6gbybyte = hybridGb.toBytes();
                if ((null != _6gbybyte) && (0 != _6gbybyte.Length))
                {
                    Util.ConvertIntToBitArray(0x03, 8).CopyTo(buf, index);
                    index += 8;
                    Util.ConvertIntToBitArray((uint)_6gbybyte.Length, 16).CopyTo(buf, index);
                    index += 16;
                    Util.ConvertByteArrayToBitArray(_6gbybyte).CopyTo(buf, index);
                    index += 8 * _6gbybyte.Length;
                }
                else
                {
                    Util.ConvertIntToBitArray(0x03, 8).CopyTo(buf, index);
                    index += 8;
                    Util.ConvertIntToBitArray(0x00, 16).CopyTo(buf, index);
                    index += 16;
                }
            }

            // The Gjb block uses tag 0x04 and is always the last block when present.
            if (null != hybridGjb)
            {
                byte[] _6gjbybyte = hybridGjb.toBytes();
                if ((null != _6gjbybyte) && (0 != _6gjbybyte.Length))
                {
                    Util.ConvertIntToBitArray(0x04, 8).CopyTo(buf, index);
                    index += 8;
                    Util.ConvertIntToBitArray((uint)_6gjbybyte.Length, 16).CopyTo(buf, index);
                    index += 16;
                    Util.ConvertByteArrayToBitArray(_6gjbybyte).CopyTo(buf, index);
                    index += 8 * _6gjbybyte.Length;
                }
                else
                {
                    Util.ConvertIntToBitArray(0x04, 8).CopyTo(buf, index);
                    index += 8;
                    Util.ConvertIntToBitArray(0x00, 16).CopyTo(buf, index);
                    index += 16;
                }
            }

            // Only the index bits actually written are kept, so the body length equals the sum of
            // the fields above rather than BUFFER_SIZE.
            bool[] buf1 = new bool[index];
            Array.Copy(buf, 0, buf1, 0, index);

            cData = Util.ConvertBitArrayToByteArray(buf1);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            Dictionary<byte, String> RtCodeMsgDic = new Dictionary<byte, string>
            {
                { 0x00, "no tag found" },
                {0x01, "finish inventory"}
            };
            // Only a one-byte reply is decoded. Codes 0x00 and 0x01 get texts, other codes set
            // RtCode but keep the previous RtMsg, and longer replies change nothing.
            if ((null != cData) && (cData.Length == 1))
            {
                RtCode = cData[0];
                if (RtCodeMsgDic.ContainsKey(RtCode))
                {
                    RtMsg = RtCodeMsgDic[RtCode];
                }
            }
        }
    }
}
