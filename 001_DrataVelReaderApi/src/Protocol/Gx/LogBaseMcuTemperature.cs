/*
 * Reads the module CPU temperature as an unsigned 16-bit value from the first two bytes of cData.
 */
using System;
using DrataVel.Reader.Api.Utils;
using System.Collections;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 模块的CPU温度
    /// </summary>
    [Serializable]
    public class LogBaseMcuTemperature : Message
    {
        /// <summary>
        /// Holds the raw 16-bit field without scaling or sign, so any conversion to degrees is left
        /// to the caller.
        /// </summary>
        private ushort _temperature;
        /// <summary>
        /// 模块的CPU温度
        /// </summary>
        public ushort Temperature
        {
            get
            {
                return _temperature;
            }
            set
            {
                _temperature = value;
            }
        }

        public LogBaseMcuTemperature()
        {
        }

        public override void ackUnpack()
        {
            if (this.cData != null && this.cData.Length > 0)
            {
                int offset = 0;

                BitArray data = Util.ConvertByteArrayToBitArray(cData);
                // Null or empty cData leaves the previous reading in place; RtCode is not touched
                // either way.
                this._temperature = (ushort)Util.CalculateVal(ref data, ref offset, 16);
            }
        }
    }
}
