/*
 * Builds the payload of an application-category message with ID 44 that sends Ethernet address
 * settings to a reader, and reads the one-byte result code the reader returns. Callers set AutoIp,
 * the address strings and the mask through the properties, then call pack. pack writes them into
 * cData as a bit stream and sets w to the resulting byte count. The address fields are written
 * only when AutoIp is 1; any other value sends just that one byte. After a reply is placed in
 * cData, ackUnpack maps its code to a message text.
 */
using System.Collections.Generic;
using System.Text;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Message structure for setting the IPv6 Ethernet parameters.
    /// </summary>
    public class MsgAppSetEthernetIPv6 : Message
    {
        #region ----------CONSTUCTOR--------------
        /// <summary>
        /// Default constructor.
        /// </summary>
        public MsgAppSetEthernetIPv6()
        {
            // The message type pairs the application category bits with ID 44, and w stays zero
            // until pack sets it to the packed byte count.
            msgType = new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
            msgType.msgId = 44;
            w = 0;
        }
        #endregion

        #region --------SetParameter ID 96-------------
        /// <summary>
        /// DHCP open and close
        /// </summary>
        private byte _autoIp;

        /// <summary>
        /// DHCP open and close
        /// </summary>
        public byte AutoIp
        {
            // pack writes this byte first and then compares it with 1 to decide whether the
            // address fields follow it.
            set { _autoIp = value; }
            get { return _autoIp; }
        }

        /// <summary>
        /// IP adress;eg:192.168.1.100
        /// </summary>
        private string _ip = "";
        /// <summary>
        /// IP adress;eg:192.168.1.100
        /// </summary>
        public string IP
        {
            // Sent as ASCII bytes after tag 1 and a 16-bit length; an empty string still sends its
            // tag and a zero length.
            set { _ip = value; }
            get { return _ip; }
        }
        #endregion

        #region 97
        /// <summary>
        /// Subnet mask;eg:255.255.x.x(0xffff0000)
        /// </summary>
        private uint _mask;

        /// <summary>
        /// Subnet mask;eg:255.255.x.x(0xffff0000)
        /// </summary>
        public uint Mask
        {
            set { _mask = value; }
            get { return _mask; }
        }
        #endregion

        #region 98
        /// <summary>
        /// Gateway. eg:192.168.0.1
        /// </summary>
        private string _gateway = "";
        /// <summary>
        /// Gateway. eg:192.168.0.1
        /// </summary>
        public string Gateway
        {
            set { _gateway = value; }
            get { return _gateway; }
        }
        #endregion

        #region 99
        
        /// <summary>
        /// DNS1. 
        /// </summary>
        private string _dns1 = "";
        /// <summary>
        /// DNS1. 
        /// </summary>
        public string Dns1
        {
            set { _dns1 = value; }
            get { return _dns1; }
        }

        /// <summary>
        /// DNS2.
        /// </summary>
        private string _dns2 = "";
        /// <summary>
        /// DNS2.
        /// </summary>
        public string Dns2
        {
            set { _dns2 = value; }
            get { return _dns2; }
        }
        #endregion

        #region ----------Pack and Unpack-------------
        /// <summary>
        /// Assemble message
        /// </summary>
        public override void pack()
        {
            // Scratch bit buffer sized for the largest message; i counts the bits written so far,
            // and only the first i bits are kept at the end.
            bool[] cDataBitArr = new bool[Message.BUFFER_SIZE * 8];
            int i = 0;
            Util.ConvertIntToBitArray(_autoIp, 8).CopyTo(cDataBitArr, i);
            i = i + 8;
            if (_autoIp == 1)
            {
               //IP
               Util.ConvertIntToBitArray(1, 8).CopyTo(cDataBitArr, i);
               i = i + 8;
               Util.ConvertIntToBitArray((uint)_ip.Length, 16).CopyTo(cDataBitArr, i);
               i = i + 16;
               byte[] iP = ASCIIEncoding.ASCII.GetBytes(_ip);
               Util.ConvertByteArrayToBitArray(iP).CopyTo(cDataBitArr, i);
               i = i + iP.Length * 8;

               //Mask
               Util.ConvertIntToBitArray(2, 8).CopyTo(cDataBitArr, i);
               i = i + 8;
               Util.ConvertIntToBitArray(_mask, 32).CopyTo(cDataBitArr, i);
               i = i + 32;

               //Gateway
               Util.ConvertIntToBitArray(3, 8).CopyTo(cDataBitArr, i);
               i = i + 8;
               Util.ConvertIntToBitArray((uint)_gateway.Length, 16).CopyTo(cDataBitArr, i);
               i = i + 16;
               Util.ConvertByteArrayToBitArray(ASCIIEncoding.ASCII.GetBytes(_gateway)).CopyTo(cDataBitArr, i);
               i = i + _gateway.Length * 8;

               //DNS1
               Util.ConvertIntToBitArray(4, 8).CopyTo(cDataBitArr, i);
               i = i + 8;
               Util.ConvertIntToBitArray((uint)_dns1.Length, 16).CopyTo(cDataBitArr, i);
               i = i + 16;
               Util.ConvertByteArrayToBitArray(ASCIIEncoding.ASCII.GetBytes(_dns1)).CopyTo(cDataBitArr, i);
               i = i + _dns1.Length * 8;

               //DNS2
               Util.ConvertIntToBitArray(5, 8).CopyTo(cDataBitArr, i);
               i = i + 8;
               Util.ConvertIntToBitArray((uint)_dns2.Length, 16).CopyTo(cDataBitArr, i);
               i = i + 16;
               Util.ConvertByteArrayToBitArray(ASCIIEncoding.ASCII.GetBytes(_dns2)).CopyTo(cDataBitArr, i);
               i = i + _dns2.Length * 8;
            }
           
            // Every field is a whole number of bytes, so i is a multiple of 8 and the trimmed bit
            // array converts to exactly i / 8 bytes.
            bool[] cDataBit = new bool[i];
            System.Array.Copy(cDataBitArr, 0, cDataBit, 0, i);
            this.cData = Util.ConvertBitArrayToByteArray(cDataBit);
            w = cData.Length;
        }

        /// <summary>
        /// Parse message
        /// </summary>
        public override void ackUnpack()
        {
            // Only a one-byte reply is read. A code not in this table sets RtCode but leaves RtMsg
            // unchanged, and a reply of any other length leaves both unchanged.
            Dictionary<byte, string> rtCodeDic = new Dictionary<byte, string>()
                {
                    {0,RtCodeMsg.MsgAppSetEthernetIPv6_OK},
                    {1,RtCodeMsg.MsgAppSetEthernetIPv6_ParameterError}
                };
            if (cData != null && cData.Length == 1)
            {
                RtCode = cData[0];
                if (rtCodeDic.ContainsKey(RtCode))
                {
                    RtMsg = rtCodeDic[RtCode];
                }
            }
        }
        #endregion
    }
}
