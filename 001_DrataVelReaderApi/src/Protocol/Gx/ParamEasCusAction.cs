/*
 * Holds an output index, a mode byte and a 16-bit keep time for one output, and converts them to
 * and from a fixed four-byte layout in that order.
 */
using System;
using System.Collections;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class ParamEasCusAction : Parameter
    { 
        private byte gpoIndex;
        private byte mode;
        private ushort keepTime;
        public byte GpoIndex
        {
            get { return gpoIndex; }
            set { gpoIndex = value; }
        }
        public byte Mode
        {
            get { return mode; }
            set { mode = value; }
        }
        public ushort KeepTime
        {
            get { return keepTime; }
            set { keepTime = value; }
        }

        public ParamEasCusAction()
        {
        }
        public ParamEasCusAction(byte[] data)
        {
            int index = 0;

            BitArray bitArray = data.ConvertByteArrayToBitArray();

            // Fields are read in the order toBytes writes them, 8 bits of output index, 8 of mode,
            // then 16 of keep time, with CalculateVal advancing index past each.
            this.gpoIndex = (byte)Util.CalculateVal(ref bitArray, ref index, 8);
            this.mode = (byte)Util.CalculateVal(ref bitArray, ref index, 8);
            this.keepTime = (ushort)Util.CalculateVal(ref bitArray, ref index, 16);
        }
        
        public override byte[] toBytes()
        {
            bool[] bits = new bool[Message.BUFFER_SIZE * 8];
            int index = 0;

            Util.ConvertIntToBitArray(this.gpoIndex, 8).CopyTo(bits, index);
            index += 8;
            Util.ConvertIntToBitArray(this.mode, 8).CopyTo(bits, index);
            index += 8;
            Util.ConvertIntToBitArray(this.keepTime, 16).CopyTo(bits, index);
            index += 16;

            // Always 32 bits here, so the result is four bytes whatever the field values.
            bool[] bool_Temp = new bool[index];
            Array.Copy(bits, 0, bool_Temp, 0, index);
            return bool_Temp.ConvertBitArrayToByteArray();
        }
    }
}
