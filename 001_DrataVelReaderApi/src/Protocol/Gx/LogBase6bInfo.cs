/*
 * Parses a reader message payload held in cData into one tag record: an 8-byte TID, a one-byte
 * antenna id, then optional tagged fields for RSSI, a result byte and length-prefixed user data.
 * ackUnpack fills the fields and their hex-string forms, and the properties expose them
 * afterwards; pack writes nothing. Parsing reads through a BitArray copy of the same bytes with a
 * bit cursor, so byte offsets for Array.Copy are that cursor divided by 8.
 */
using System;
using System.Collections;

using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class LogBase6bInfo : Message
    {
        private string tid;
        private byte[] btid;
        private byte antId;
        private byte rssi;
        private byte result;
        private string userdata;
        private byte[] buser;


        public string Tid
        {
            get { return this.tid; }
            set { this.tid = value; }
        }


        public byte[] BTid
        {
            get { return this.btid; }
            set { this.btid = value; }
        }


        public byte AntId
        {
            get { return this.antId; }
            set { this.antId = value; }
        }


        public byte Rssi
        {
            get { return this.rssi; }
            set { this.rssi = value; }
        }


        public byte Result
        {
            get { return this.result; }
            set { this.result = value; }
        }


        public string Userdata
        {
            get { return this.userdata; }
            set { this.userdata = value; }
        }


        public byte[] BUser
        {
            get { return this.buser; }
            set { this.buser = value; }
        }


        public LogBase6bInfo()
        {

        }


        public override void pack()
        {

        }


        public override void ackUnpack()
        {
            if ((null != cData) && 0 != cData.Length)
            {
                // iPos counts bits, not bytes, and goes by ref to each Util.CalculateVal call so
                // the read position carries across calls.
                int iPos = 0;
                BitArray bitArrayData = Util.ConvertByteArrayToBitArray(cData);

                this.btid = new byte[8];
                // Payloads shorter than 8 bytes return here, leaving btid as a zeroed array and
                // every other field unchanged.
                if (cData.Length < this.btid.Length)
                {
                    return;
                }
                Array.Copy(cData, iPos / 8, this.btid, 0, this.btid.Length);
                this.tid = Util.ConvertByteArrayToHexString(this.btid);
                iPos += 8 * this.btid.Length;

                this.antId = (byte)(Util.CalculateVal(ref bitArrayData, ref iPos, 8));

                // Each entry starts with a one-byte field id; an id other than 1, 2 or 3 has no
                // case, so only that byte is consumed and the next byte is read as an id.
                while ((iPos / 8) < cData.Length)
                {
                    Byte field = (byte)(Util.CalculateVal(ref bitArrayData, ref iPos, 8));

                    switch (field)
                    {
                        case 0x01:
                            this.rssi = (byte)(Util.CalculateVal(ref bitArrayData, ref iPos, 8));

                            break;
                        case 0x02:
                            this.result = (byte)(Util.CalculateVal(ref bitArrayData, ref iPos, 8));

                            break;
                        case 0x03:

                            UInt16 dataLength = (UInt16)(Util.CalculateVal(ref bitArrayData, ref iPos, 16));
                            // Example: with a 14-byte payload the cursor is at byte 12 here, so a
                            // length of 3 exceeds the 2 bytes left and the cursor jumps to the
                            // end, ending the loop without user data.
                            if (dataLength > cData.Length - iPos / 8)
                            {
                                iPos = 8 * cData.Length;
                                break;
                            }
                            this.buser = new byte[dataLength];
                            // A zero length gives an empty buser and leaves userdata unchanged.
                            if (dataLength > 0)
                            {
                                Array.Copy(cData, iPos / 8, this.buser, 0, dataLength);
                                this.userdata = Util.ConvertByteArrayToHexString(this.buser);
                                iPos += 8 * dataLength;
                            }

                            break;
                    }
                }
            }
        }


        public override String ToString()
        {
            // Null until ackUnpack has read at least 8 bytes.
            return this.tid;
        }
    }
}
