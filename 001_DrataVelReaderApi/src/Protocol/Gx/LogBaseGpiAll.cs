/*
 * Reads all GPI port levels as one 32-bit value from the first four bytes of cData.
 */
using DrataVel.Reader.Api.Utils;
using System.Collections;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class LogBaseGpiAll : Message
    {
        private uint _GpiAllState;
        /// <summary>
        /// 所有GPI端口的电平状态
        /// </summary>
        public uint GpiAllState
        {
            get
            {
                return _GpiAllState;
            }
            set
            {
                _GpiAllState = value;
            }
        }

        public LogBaseGpiAll()
        {
        }

        /// <summary>
        /// There is no request body to build, so pack is empty.
        /// </summary>
        public override void pack()
        {
        }

        public override void ackUnpack()
        {
            if (this.cData != null && this.cData.Length > 0)
            {
                int offset = 0;

                BitArray data = Util.ConvertByteArrayToBitArray(cData);
                this._GpiAllState = (uint)Util.CalculateVal(ref data, ref offset, 32);

                // RtCode becomes 0 whenever data arrived; null or empty cData leaves both RtCode
                // and GpiAllState unchanged.
                RtCode = 0;
            }
        }
    }
}
