/*
 * Parses a GPI trigger event from cData into port number, level and trigger time. ackUnpack reads
 * the port byte, the level byte and two 32-bit time fields, 10 bytes in all, and then sets RtCode
 * to 0.
 */
using System;
using DrataVel.Reader.Api.Utils;
using System.Collections;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class LogBaseGpiStart : Message
    {
        private Byte _gpiPort;
        /// <summary>
        /// GPI端口号
        /// </summary>
        public Byte GpiPort
        {
            get
            {
                return _gpiPort;
            }
            set
            {
                _gpiPort = value;
            }
        }

        private Byte _level;
        /// <summary>
        /// 当前电平
        /// </summary>
        public Byte Level
        {
            get
            {
                return _level;
            }
            set
            {
                _level = value;
            }
        }
        private DateTime _triggerTime;
        /// <summary>
        /// 触发时间，类型为System.DateTime的实例
        /// </summary>
        public DateTime TriggerTime
        {
            get
            {
                return _triggerTime;
            }
            set
            {
                _triggerTime = value;
            }
        }

        public LogBaseGpiStart()
        {
            // Until a non-empty frame is unpacked, TriggerTime reports when the object was
            // created.
            this._triggerTime = DateTime.Now;
        }

        /// <summary>
        /// The message has no outgoing body, so pack is left empty.
        /// </summary>
        public override void pack()
        {
        }

        public override void ackUnpack()
        {
            // Nothing is changed, RtCode included, when cData is null or empty.
            if (this.cData != null && this.cData.Length > 0)
            {
                int offset = 0;

                BitArray data = Util.ConvertByteArrayToBitArray(cData);
                this._gpiPort = (Byte)Util.CalculateVal(ref data, ref offset, 8);
                this._level = (Byte)Util.CalculateVal(ref data, ref offset, 8);
                // Bytes 2–5 hold whole seconds; bytes 6–9 hold a count that is scaled by one
                // millionth and added as the fractional part.
                UInt32 lusec = (UInt32)Util.CalculateVal(ref data, ref offset, 32);
                UInt32 hsec = (UInt32)Util.CalculateVal(ref data, ref offset, 32);
                // Seconds from the 1970-01-01 UTC epoch; TriggerTime is the local time at that
                // moment.
                DateTime tduStartTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // Example: lusec 3 and hsec 250000 give 3 + 0.25 = 3.25 seconds after the epoch;
                // the 1000.0 divisors make this floating-point division, so the fraction survives.
                this._triggerTime = tduStartTime.AddSeconds((lusec + hsec / 1000.0 / 1000.0)).ToLocalTime();
                RtCode = 0;
            }
        }
    }
}
