/*
 * Forms a test-category request with message id 39, carrying the antenna number as 32 bits
 * followed by the frequency cursor as 8 bits. A single reply byte sets RtCode, and codes 0 to 4
 * also set a text in RtMsg. pack encodes whatever AntennaNum and FreqCursor hold at that moment,
 * so set them before calling it.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections.Generic;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgTestGjbLOCK : Message
    {
        private uint antennaNum;

        private byte freqCursor;

        public uint AntennaNum
        {
            get
            {
                return this.antennaNum;
            }
            set
            {
                this.antennaNum = value;
            }
        }

        public byte FreqCursor
        {
            get
            {
                return this.freqCursor;
            }
            set
            {
                this.freqCursor = value;
            }
        }

        public MsgTestGjbLOCK()
        {
            try
            {
                this.msgType = new MsgType();
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_TEST;
                this.msgType.msgId = 39;
                this.w = 0;
            }
            catch
            {
            }
        }

        public override void pack()
        {
            // Scratch bit array for the whole message buffer, of which only 40 bits are written.
            bool[] boolarray = new bool[Message.BUFFER_SIZE * 8];
            int destinationindex = 0;
            Util.ConvertIntToBitArray(this.antennaNum, 32).CopyTo(boolarray, destinationindex);
            destinationindex += 32;
            Util.ConvertIntToBitArray(this.freqCursor, 8).CopyTo(boolarray, destinationindex);
            destinationindex += 8;
            // Keeps only the 40 written bits (32 + 8), five bytes' worth, and w follows the
            // resulting cData length.
            bool[] newBits = new bool[destinationindex];
            Array.Copy(boolarray, 0, newBits, 0, destinationindex);
            this.cData = Util.ConvertBitArrayToByteArray(newBits);
            this.w = this.cData.Length;
        }

        public override void ackUnpack()
        {
            // Table of texts for return codes 0 to 4 from Module.GetString, rebuilt whenever
            // ackUnpack runs.
            Dictionary<byte, string> dictionary = new Dictionary<byte, string>
            {
                {
                    0,
                    Module.GetString(3110)
                },

                {
                    1,
                    Module.GetString(3130)
                },

                {
                    2,
                    Module.GetString(3222)
                },

                {
                    3,
                    Module.GetString(3304)
                },

                {
                    4,
                    Module.GetString(3334)
                }
            };
            // Null, empty or multi-byte replies are passed over, keeping RtCode and RtMsg
            // unchanged.
            if (this.cData != null && this.cData.Length == 1)
            {
                this.RtCode = this.cData[0];
                // An unknown code such as 10 still sets RtCode to 10 but leaves RtMsg as before.
                if (dictionary.ContainsKey(this.RtCode))
                {
                    this.RtMsg = dictionary[this.RtCode];
                }
            }
        }
    }
}
