using System;
using DrataVel.Reader.Api.Utils;
using System.Collections;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Get High Temperature Operation
    /// </summary>
    public class MsgAppGetTemperatureControl : Message
    {
        private byte onOff;
        /// <summary>
        /// 0 = OFF, 1 = ON
        /// </summary>
        public byte OnOff
        {
            get { return onOff; }
            set { onOff = value; }
        }
        private short threshold;
        /// <summary>
        /// High-temperature limit. Readers shut down if the 
        /// temperature rises above the specified value.
        /// </summary>
        public short Threshold
        {
            get { return threshold; }
            set { threshold = value; }
        }
        private byte action;
        /// <summary>
        /// 0 = Only send notification, 
        /// 1 = Send notification and shut down radio.
        /// </summary>
        public byte Action
        {
            get { return action; }
            set { action = value; }
        }
        private short temperature;
        /// <summary>
        /// Present temperature of the control board (not ambient temperature)
        /// </summary>
        public short Temperature
        {
            get { return temperature; }
            set { temperature = value; }
        }
        /// <summary>
        /// construct methods
        /// </summary>
        public MsgAppGetTemperatureControl()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 97;
                w = 0;
            }
            catch (Exception e)
            {

            }

        }

        public override void pack()
        {

        }

        /// <summary>
        /// The reply has no status byte: onOff (1 byte), threshold (2), action (1), temperature
        /// (2), six bytes in order.
        /// </summary>
        public override void ackUnpack()
        {
            // Any non-empty reply is decoded and RtCode is forced to success; the reads assume all
            // six bytes are present.
            if (cData != null && cData.Length > 0)
            {
                int offset = 0;
                BitArray bitBuff = Util.ConvertByteArrayToBitArray(cData);

                this.onOff = (byte)Util.CalculateVal(ref bitBuff, ref offset, 8);
                // The 16-bit value is cast to short, so 0xFFF6 reads back as -10, allowing
                // temperatures below zero.
                this.threshold = (short)Util.CalculateVal(ref bitBuff, ref offset, 16);
                this.action = (byte)Util.CalculateVal(ref bitBuff, ref offset, 8);
                this.temperature = (short)Util.CalculateVal(ref bitBuff, ref offset, 16);
                this.RtCode = 0x00;
            }
        }

    }
}
