using System;
using System.Collections.Generic;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// The 6B block of a hybrid inventory, laid out as the tail of MsgBaseInventory6b: the area
    /// byte, then, when set, tag 0x01 and the user-data read.
    /// </summary>
    [Serializable]
    public class ParamHybrid6b : Parameter
    {
        private byte area;
        private Param6bReadUserdata readUserdata;

        public byte Area
        {
            get { return area; }
            set { area = value; }
        }

        public Param6bReadUserdata ReadUserdata
        {
            get { return readUserdata; }
            set { readUserdata = value; }
        }

        public override byte[] toBytes()
        {
            List<byte> data = new List<byte> { area };
            if (readUserdata != null)
            {
                data.Add(0x01);
                data.AddRange(readUserdata.toBytes());
            }
            return data.ToArray();
        }
    }
}
