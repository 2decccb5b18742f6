/*
 * Decodes an antenna status notice: the first payload byte becomes AntId and the second AntStatus,
 * read in that order from one bit cursor passed by ref. Any bytes after the second are ignored,
 * and a null or empty payload leaves both values unchanged.
 */
using System;
using System.Collections;

using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class LogBaseAntStatus : Message
    {
        private byte antId;
        private byte antStatus;


        public byte AntId
        {
            get { return this.antId; }
            set { this.antId = value; }
        }


        public byte AntStatus
        {
            get { return this.antStatus; }
            set { this.antStatus = value; }
        }


        public LogBaseAntStatus()
        {

        }


        public override void pack()
        {
        }


        public override void ackUnpack()
        {
            if ((null != cData) && (0 != cData.Length))
            {
                int iPos = 0;
                BitArray bitArrayData = Util.ConvertByteArrayToBitArray(cData);

                this.antId = (byte)(Util.CalculateVal(ref bitArrayData, ref iPos, 8));
                this.antStatus = (byte)(Util.CalculateVal(ref bitArrayData, ref iPos, 8));
            }
        }
    }
}
