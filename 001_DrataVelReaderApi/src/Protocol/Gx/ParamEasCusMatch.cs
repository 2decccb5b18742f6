/*
 * Holds match settings (an or/and byte, an area byte, a 16-bit start and an 8-bit length) plus
 * optional match bytes, and converts them to and from a packed layout. The five header bytes come
 * first and any remaining bytes are the match data. Raw bytes are kept in BMatchData, with
 * SMatchData as their hex string after parsing; only BMatchData is written by toBytes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class ParamEasCusMatch : Parameter
    {
        private byte orAnd;
        private byte area;
        private ushort matchStart;
        private byte matchLen;
        private string matchData;
        byte[] matchdata;

        public byte OrAnd
        {
            get { return orAnd; }
            set { orAnd = value; }
        }
        public byte Area
        {
            get { return area; }
            set { area = value; }
        }
        public ushort MatchStart
        {
            get { return matchStart; }
            set { matchStart = value; }
        }
        public byte MatchLen
        {
            get { return matchLen; }
            set { matchLen = value; }
        }
        public string SMatchData
        {
            get { return matchData; }
            set { matchData = value; }
        }
        public byte[] BMatchData
        {
            get { return matchdata; }
            set { matchdata = value; }
        }
        public ParamEasCusMatch()
        {
            // Starts the hex string empty so SMatchData is not null before any match data is
            // parsed or set.
            this.matchData = "";
        }
        public ParamEasCusMatch(byte[] data)
        {
            this.matchData = "";
            int index = 0;

            BitArray bitArray = data.ConvertByteArrayToBitArray();

            this.orAnd = (byte)Util.CalculateVal(ref bitArray, ref index, 8);
            this.area = (byte)Util.CalculateVal(ref bitArray, ref index, 8);
            this.matchStart = (ushort)Util.CalculateVal(ref bitArray, ref index, 16);
            this.matchLen = (byte)Util.CalculateVal(ref bitArray, ref index, 8);

            // After the five header bytes (40 bits), every remaining byte is copied as match data,
            // so a six-byte input yields a one-byte BMatchData; with exactly five bytes BMatchData
            // stays null.
            if (index / 8 < data.Length)
            {
                this.matchdata = new byte[data.Length - 5];
                Array.Copy(data, index / 8, this.matchdata, 0, this.matchdata.Length);
                this.matchData = this.matchdata.ConvertByteArrayToHexString();
                index += this.matchLen * 8;
            }
        }

        public override byte[] toBytes()
        {
            // The working buffer holds 300 bytes of bits, which bounds the header plus match data
            // that fit.
            bool[] bits = new bool[300 * 8];
            int index = 0;

            Util.ConvertIntToBitArray(this.orAnd, 8).CopyTo(bits, index);
            index += 8;
            Util.ConvertIntToBitArray(this.area, 8).CopyTo(bits, index);
            index += 8;
            Util.ConvertIntToBitArray(this.matchStart, 16).CopyTo(bits, index);
            index += 16;
            // MatchLen is written as stored; it is not derived from the length of BMatchData.
            Util.ConvertIntToBitArray(this.matchLen, 8).CopyTo(bits, index);
            index += 8;

            if (this.matchdata != null && this.matchdata.Length > 0)
            {
                Util.ConvertByteArrayToBitArray(this.matchdata).CopyTo(bits, index);
                index += 8 * this.matchdata.Length;
            }

            bool[] bool_Temp = new bool[index];
            Array.Copy(bits, 0, bool_Temp, 0, index);
            return bool_Temp.ConvertBitArrayToByteArray();
        }
    }

}
