/*
 * Builds the request that sets the RS485 parameters, and reads back a one-byte status. The payload
 * is the Address byte, optionally followed by a baud-rate pair. BaudRate starts at 0xFF, which
 * pack() treats as "no baud rate given", so a caller that only sets Address sends a single byte.
 * ackUnpack() maps the reply placed in cData to RtCode and RtMsg.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 设置RS485参数（单台主机的rs485主从口在设置目标通信协议方式后只能是相同配置）。
    /// </summary>
    public class MsgAppSetRs485 : Message
    {
        private byte address;
        private byte baudRate;
        /// <summary>
        /// RS485外设协议。
        /// </summary>
        public byte Address
        {
            get { return this.address; }
            set { this.address = value; }
        }
        /// <summary>
        /// 波特率。
        /// </summary>
        public byte BaudRate
        {
            get { return this.baudRate; }
            set { this.baudRate = value; }
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        public MsgAppSetRs485() : base()
        {
            // 0xFF is the "unset" value that pack() checks before adding the baud-rate fields.
            // Setting BaudRate to 0xFF deliberately therefore omits the rate.
            this.baudRate = 0xFF;
            try
            {
                this.msgType = new MsgType();
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                this.msgType.msgId = 0x15;
                this.w = 0;
            }
            catch (Exception)
            {
            }
        }

        #region Methods
        /// <summary>
        ///  组包。
        /// </summary>
        public override void pack()
        {
            bool[] bitValues = new bool[BUFFER_SIZE * 8];
            int bitOffset = 0;

            Util.ConvertIntToBitArray(this.address, 8).CopyTo(bitValues, bitOffset);
            bitOffset += 8;

            // When a rate is set, a 0x01 marker and then the rate byte follow the address. For
            // example, Address 0x02 and BaudRate 0x03 give three bytes: the address, the marker
            // 0x01 and the rate.
            if (0xFF != this.baudRate)
            {
                Util.ConvertIntToBitArray(0x01, 8).CopyTo(bitValues, bitOffset);
                bitOffset += 8;

                Util.ConvertIntToBitArray(this.baudRate, 8).CopyTo(bitValues, bitOffset);
                bitOffset += 8;
            }

            // Only the bits actually written are kept, so the payload and w are 1 byte without a
            // baud rate and 3 bytes with one.
            bool[] bitUsed = new bool[bitOffset];
            Array.Copy(bitValues, 0, bitUsed, 0, bitOffset);
            this.cData = Util.ConvertBitArrayToByteArray(bitUsed);
            this.w = this.cData.Length;
        }

        /// <summary>
        ///  解析ACK包。
        /// </summary>
        public override void ackUnpack()
        {
            Dictionary<byte, string> rtCodeDictionary = new Dictionary<byte, string> 
            { 
                {0x00, "Success"}, 
                {0x01, "Param Error" } 
            };
            // A reply of any other length leaves RtCode and RtMsg untouched.
            if ((this.cData != null) && (this.cData.Length == 1))
            {
                this.RtCode = this.cData[0];
                if (rtCodeDictionary.ContainsKey(this.RtCode))
                {
                    this.RtMsg = rtCodeDictionary[this.RtCode];
                }
            }
        }

        #endregion
    }
}
