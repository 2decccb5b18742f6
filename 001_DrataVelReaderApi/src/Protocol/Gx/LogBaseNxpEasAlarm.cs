/*
 * Decodes an EAS alarm message by storing the first payload byte in EasRT. Any bytes after it are
 * ignored.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Nxp警报信息
    /// </summary>
    [Serializable]
    public class LogBaseNxpEasAlarm : Message
    {
        /// <summary>
        /// NXP警报构造函数
        /// </summary>
        public LogBaseNxpEasAlarm()
        {
        }

        /// <summary>
        /// Stays 0 on a new object when cData is null or empty, because ackUnpack then reads
        /// nothing.
        /// </summary>
        private byte myeasrt;
        public byte EasRT
        {
            get
            {
                return myeasrt;
            }
            set
            {
                myeasrt = value;
            }
        }

        /// <summary>
        /// 无
        /// </summary>
        public override void pack()
        {
        }

        /// <summary>
        /// 解包
        /// </summary>
        public override void ackUnpack()
        {
            if (cData != null && cData.Length != 0)
            {
                int offset = 0;
                BitArray data = Util.ConvertByteArrayToBitArray(cData);

                // Reads only the first 8 bits of cData; the offset is not used after this.
                myeasrt = (byte)Util.CalculateVal(ref data, ref offset, 8);
            }
        }
    }
}
