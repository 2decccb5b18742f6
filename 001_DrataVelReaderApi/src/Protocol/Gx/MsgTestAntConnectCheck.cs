/*
 * Sends test command id 25 to check antenna connections, with an optional threshold. It parses the
 * reply into a count of checked antennas and a 32-bit per-antenna state. pack writes the threshold
 * only when it is non-zero, and ackUnpack fills AntCount, AntCheckState and BitState from a
 * five-byte reply.
 */
#region using

using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Collections.Generic;

#endregion using

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgTestAntConnectCheck : Message
    {

        private byte _threshold;

        public byte Threshold
        {
            get { return _threshold; }
            set { _threshold = value; }
        }

        //获得已检测天线数量
        private byte _antCount;

        public byte AntCount
        {
            get { return _antCount; }
            set { _antCount = value; }
        }

        private uint _antCheckState;

        public uint AntCheckState
        {
            get { return _antCheckState; }
            set { _antCheckState = value; }
        }

        private BitArray _bitState;

        public BitArray BitState
        {
            get { return _bitState; }
            set { _bitState = value; }
        }

        public MsgTestAntConnectCheck()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_TEST;
                msgType.msgId = 25;
                w = 0;
            }
            catch { }

        }
        /// <summary>
        /// 报文数据编码
        /// </summary>
        public override void pack()
        {
            bool[] bTempBytes = new bool[Message.BUFFER_SIZE * 8];
            int startIndex = 0;
            // A threshold of 0 sends an empty payload. Otherwise the payload is a count byte of 1
            // followed by the 8-bit threshold, 16 bits in total.
            if (this._threshold > 0)
            {
                Util.ConvertIntToBitArray(1, 8).CopyTo(bTempBytes, startIndex);//CMD LIST SIZE
                startIndex += 8;

                Util.ConvertIntToBitArray(this._threshold, 8).CopyTo(bTempBytes, startIndex);
                startIndex += 8;
            }

            bool[] bCommand = new bool[startIndex];
            Array.Copy(bTempBytes, 0, bCommand, 0, startIndex);
            this.cData = Util.ConvertBitArrayToByteArray(bCommand);
            this.w = this.cData.Length;
        }
        /// <summary>
        /// 报文数据解码 
        /// </summary>
        public override void ackUnpack()
        {
            // Only a five-byte reply is decoded, with byte 0 as the antenna count and bytes 1 to 4
            // as the check state. Any other length leaves every field and RtCode unchanged.
            if (this.cData != null && this.cData.Length == 5)
            {
                int indx = 0;
                BitArray temp = Util.ConvertByteArrayToBitArray(cData);
                this._antCount = (byte)Util.CalculateVal(ref temp, ref indx, 8);
                this._antCheckState = (uint)Util.CalculateVal(ref temp, ref indx, 32);

                // The same four state bytes are copied out again so BitState exposes them bit by
                // bit alongside the packed AntCheckState number.
                byte[] btemp = new byte[4];
                Array.Copy(cData, 1, btemp, 0, btemp.Length);
                this._bitState = Util.ConvertByteArrayToBitArray(btemp);
                // This reply carries no status byte, so a parsed reply is recorded as success with
                // code 0.
                this.RtCode = 0;

            }
        }
    }


}
