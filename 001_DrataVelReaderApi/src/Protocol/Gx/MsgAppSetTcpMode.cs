/*
 * Builds the request that sets the reader's TCP working mode and the endpoints for that mode, and
 * reads back a one-byte status. pack() writes the mode byte first, then a run of fields that
 * depends on the mode, each preceded by a one-byte marker. Modes 0 and 1 carry an IPv4 client
 * address and port, and mode 0 also carries a server port. Mode 2 carries an IPv6 server port, and
 * mode 3 an IPv6 client address and port. Any other mode sends the mode byte alone. All four ports
 * default to 8160.
 */
using System;
using System.Collections.Generic;
using System.Net;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 设置TCP模式与参数。
    /// </summary>
    public class MsgAppSetTcpMode : Message
    {
        /// <summary>
        /// This value selects the branch pack() runs. Values 0 to 3 add fields, and anything else
        /// sends only this byte.
        /// </summary>
        private byte tcpMode;
        private ushort serverPort;
        /// <summary>
        /// Dotted IPv4 text, read only by modes 0 and 1. The IPv6 text in clientIpV6 is read only
        /// by mode 3.
        /// </summary>
        private string clientIp;
        private ushort clientPort;
        private ushort serverPortV6;
        private string clientIpV6;
        private ushort clientPortV6;

        /// <summary>
        /// TCP工作模式。
        /// </summary>
        public byte TcpMode
        {
            get { return this.tcpMode; }
            set { this.tcpMode = value; }
        }
        /// <summary>
        /// IPV4下服务器端口。
        /// </summary>
        public ushort ServerPort
        {
            get { return this.serverPort; }
            set { this.serverPort = value; }
        }
        /// <summary>
        /// IPV4下客户端IP地址。
        /// </summary>
        public string ClientIp
        {
            get { return this.clientIp; }
            set { this.clientIp = value; }
        }
        /// <summary>
        /// IPV4下客户端端口。
        /// </summary>
        public ushort ClientPort
        {
            get { return this.clientPort; }
            set { this.clientPort = value; }
        }
        /// <summary>
        /// IPV6下服务器端口。
        /// </summary>
        public ushort ServerPortV6
        {
            get { return this.serverPortV6; }
            set { this.serverPortV6 = value; }
        }
        /// <summary>
        /// IPV6下客户端IP地址。
        /// </summary>
        public string ClientIpV6
        {
            get { return this.clientIpV6; }
            set { this.clientIpV6 = value; }
        }
        /// <summary>
        /// IPV6下客户端端口。
        /// </summary>
        public ushort ClientPortV6
        {
            get { return this.clientPortV6; }
            set { this.clientPortV6 = value; }
        }
        /// <summary>
        /// 构造函数。
        /// </summary>
        public MsgAppSetTcpMode() : base()
        {
            // Every port field defaults to 8160, so a caller that sets only the mode and addresses
            // sends these ports.
            this.serverPort = 8160;
            this.clientPort = 8160;
            this.serverPortV6 = 8160;
            this.clientPortV6 = 8160;

            try
            {
                this.msgType = new MsgType();
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                this.msgType.msgId = 0x07;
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

            Util.ConvertIntToBitArray(this.tcpMode, 8).CopyTo(bitValues, bitOffset);
            bitOffset += 8;

            // Mode 0 sends marker 0x01 with the server port, marker 0x02 with the client address,
            // and marker 0x03 with the client port. With a four-part address this is 1 + 3 + 5 + 3
            // = 12 bytes.
            if (this.tcpMode == 0)
            {
                Util.ConvertIntToBitArray(0x01, 8).CopyTo(bitValues, bitOffset);
                bitOffset += 8;

                Util.ConvertIntToBitArray(this.serverPort, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;

                Util.ConvertIntToBitArray(0x02, 8).CopyTo(bitValues, bitOffset);
                bitOffset += 8;

                string[] IP = this.clientIp.Split('.');

                foreach(string ip in IP)
                {
                    Util.ConvertIntToBitArray(byte.Parse(ip), 8).CopyTo(bitValues, bitOffset);
                    bitOffset += 8;
                }

                Util.ConvertIntToBitArray(0x03, 8).CopyTo(bitValues, bitOffset);
                bitOffset += 8;

                Util.ConvertIntToBitArray(this.clientPort, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;
            }
            else if (this.tcpMode == 1)
            {
                // Mode 1 is mode 0 without the server-port pair: the mode byte, then marker 0x02
                // with the address and marker 0x03 with the port. With a four-part address this is
                // 9 bytes.
                Util.ConvertIntToBitArray(0x02, 8).CopyTo(bitValues, bitOffset);
                bitOffset += 8;

                string[] IP = this.clientIp.Split('.');

                foreach (string ip in IP)
                {
                    Util.ConvertIntToBitArray(byte.Parse(ip), 8).CopyTo(bitValues, bitOffset);
                    bitOffset += 8;
                }

                Util.ConvertIntToBitArray(0x03, 8).CopyTo(bitValues, bitOffset);
                bitOffset += 8;

                Util.ConvertIntToBitArray(this.clientPort, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;
            }
            else if (this.tcpMode == 2)
            {
                // Mode 2 sends only marker 0x04 and the IPv6 server port, 4 bytes with the mode
                // byte.
                Util.ConvertIntToBitArray(0x04, 8).CopyTo(bitValues, bitOffset);
                bitOffset += 8;

                Util.ConvertIntToBitArray(this.serverPortV6, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;
            }
            else if (this.tcpMode == 3)
            {
                // Mode 3 sends marker 0x05 with the address bytes and marker 0x06 with the client
                // port. With a 16-byte IPv6 address this is 1 + 17 + 3 = 21 bytes.
                Util.ConvertIntToBitArray(0x05, 8).CopyTo(bitValues, bitOffset);
                bitOffset += 8;

                // The address is parsed as IPv6 text (hex groups, "::" shorthand) into its 16
                // bytes.
                byte[] IP = IPAddress.Parse(this.clientIpV6).GetAddressBytes();

                foreach(byte ip in IP)
                {
                    Util.ConvertIntToBitArray(ip, 8).CopyTo(bitValues, bitOffset);
                    bitOffset += 8;
                }

                Util.ConvertIntToBitArray(0x06, 8).CopyTo(bitValues, bitOffset);
                bitOffset += 8;

                Util.ConvertIntToBitArray(this.clientPortV6, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;
            }

            // Trimming to the written bits makes w the exact payload size for the chosen mode. The
            // sizes are 12, 9, 4 or 21 bytes with the address sizes above, or 1 byte for any other
            // mode.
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
                {0x01, "Param Error"} 
            };
            // Only a reply of exactly one byte is read. A code outside the table sets RtCode but
            // keeps the previous RtMsg.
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
