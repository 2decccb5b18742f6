/*
 * Asks the reader for a table of power values, optionally narrowed by a one-byte flag, and decodes
 * the reply into DicPower. pack writes a body only when Flag is not 0xff; otherwise it leaves
 * cData and w as they were. ackUnpack reads the reply as key/power pairs and sets RtCode to 0.
 */
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Collections.Generic;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgBaseGetPower : Message
    {
        private byte flag;
        private Dictionary<byte, byte> dicPower;

        public Dictionary<byte, byte> DicPower
        {
            get { return dicPower; }
            set { dicPower = value; }
        }
        public byte Flag
        {
            get { return flag; }
            set { flag = value; }
        }
        public MsgBaseGetPower()
        {
            // 0xff is the unset value that pack checks, so a message whose Flag is left at 0xff or
            // set back to it carries no parameter.
            flag = 0xff;
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = (byte)eBaseMid.GetPower;
                w = 0;
            }
            catch (Exception e)
            {
            }
        }
        public override void pack()
        {
            if (flag != 0xff)
            {
                bool[] bits = new bool[BUFFER_SIZE * 8];
                int bitIndex = 0;
                // The optional parameter is written as the one-byte marker 254 followed by the
                // one-byte flag value, giving a two-byte body.
                Util.ConvertIntToBitArray(254, 8).CopyTo(bits, bitIndex);
                bitIndex += 8;
                Util.ConvertIntToBitArray(flag, 8).CopyTo(bits, bitIndex);
                bitIndex += 8;
                bool[] newBits = new bool[bitIndex];
                Array.Copy(bits, 0, newBits, 0, bitIndex);
                cData = Util.ConvertBitArrayToByteArray(newBits);
                w = cData.Length;
            }
        }
        public override void ackUnpack()
        {
            if (cData != null && cData.Length > 0)
            {
                int index = 0;
                BitArray ba = Util.ConvertByteArrayToBitArray(cData);
                // The reply is a run of two-byte key/power pairs; integer division drops a
                // trailing odd byte, so a 5-byte reply yields 2 entries.
                int count = cData.Length / 2;
                for (int i = 0; i < count; i++)
                {
                    byte key = (byte)Util.CalculateVal(ref ba, ref index, 8);
                    byte power = (byte)Util.CalculateVal(ref ba, ref index, 8);
                    if (dicPower == null)
                    {
                        dicPower = new Dictionary<byte, byte>();
                    }
                    // Entries are added to any dictionary already present, and Dictionary.Add
                    // throws ArgumentException when a key repeats, whether within one reply or
                    // across repeated calls.
                    dicPower.Add(key, power);
                }
                RtCode = 0;
            }
        }
    }
}
