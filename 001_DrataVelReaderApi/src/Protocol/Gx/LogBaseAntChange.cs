/*
 * Decodes an antenna-change notice by taking the first payload byte as the antenna id; any further
 * bytes are ignored, and a null or empty payload leaves AntId unchanged.
 */
using System;
using System.Collections;

using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class LogBaseAntChange : Message
    {
        private byte antId;


        public byte AntId
        {
            get { return this.antId; }
            set { this.antId = value; }
        }



        public LogBaseAntChange()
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
            }
        }
    }
}
