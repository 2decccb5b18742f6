/*
 * Builds base message 24, which sends a 32-bit Index and an optional EPC filter as a byte block
 * prefixed by its length. The reply is decoded by reading its first 32 bits into Index and the
 * following byte as the return code.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;
using System.Collections;
namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgBaseSetMutiMatch : Message
    {
        public MsgBaseSetMutiMatch()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = 24;
                w = 0;
            }
            catch { }
        }

        private UInt32 index;

        public UInt32 Index
        {
            get { return index; }
            set { index = value; }
        }

        private ParamEpcFilter filter;

        public ParamEpcFilter Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        public override void pack()
        {
            bool[] wArray = new bool[BUFFER_SIZE * 8];
            int wNextPos = 0;

            Util.ConvertIntToBitArray(index, 32).CopyTo(wArray, wNextPos);
            wNextPos += 32;
            // The bytes from the filter's toBytes go out behind a 16-bit byte count. For example,
            // a 6-byte filter gives 32 + 16 + 48 = 96 bits, which is 12 bytes.
            if (filter != null)
            {
                byte[] data = filter.toBytes();

                Util.ConvertIntToBitArray((uint)data.Length, 16).CopyTo(wArray, wNextPos);
                wNextPos += 16;
                // CopyTo throws if the filter bits do not fit in the remaining scratch space.
                Util.ConvertByteArrayToBitArray(data).CopyTo(wArray, wNextPos);
                wNextPos += 8 * data.Length;
            }
            else
            {
                // With no filter the count is written as 0, so the body is 6 bytes: the Index plus
                // a zero length.
                Util.ConvertIntToBitArray(0, 16).CopyTo(wArray, wNextPos);
                wNextPos += 16;
            }

            bool[] buff = new bool[wNextPos];
            Array.Copy(wArray, 0, buff, 0, wNextPos);
            cData = Util.ConvertBitArrayToByteArray(buff);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            Dictionary<byte, string> respCode = new Dictionary<byte, string>()
			{
				{0x00,"INVENTORYCODE_CMD_SUCCESS"},//命令执行正确
				{0x01,"INVENTORYCODE_PARAM_ERR"},//参数错误
			};
            if (cData != null && cData.Length != 0)
            {
                int beginPos = 0;
                BitArray wArray = Util.ConvertByteArrayToBitArray(cData);

                // Overwrites the Index property with the first 32 bits of the reply. The return
                // code is the byte after it, and an unknown code leaves RtMsg unchanged.
                index = (uint)Util.CalculateVal(ref wArray, ref beginPos, 32);
                RtCode = (byte)Util.CalculateVal(ref wArray, ref beginPos, 8);
                if (respCode.ContainsKey(this.RtCode))
                {
                    this.RtMsg = respCode[this.RtCode];
                }
            }
        }
    }
}
