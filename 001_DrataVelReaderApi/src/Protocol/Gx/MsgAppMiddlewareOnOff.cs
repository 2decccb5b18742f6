/*
 * Builds and parses the app command with message id 88, which reads or sets a middleware
 * connection: on/off, middleware type, URL, username, password and custom ID. pack writes a RwType
 * byte and, when that byte is 1, a run of tagged fields. In that run only Type is optional. OnOff
 * and the four strings are always sent, and an empty string goes out with a zero length. ackUnpack
 * takes the first reply byte as the result code, then reads any tagged fields into the same
 * properties. After a read, the object therefore holds the settings the device reported.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using DrataVel.Reader.Api.Utils;


namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Class implement: 
    /// MsgAppMiddlewareOnOff(0F)   1.13.4.15. Middleware open and close
    /// </summary>
    public class MsgAppMiddlewareOnOff : Message
    {
        // 15. Middleware open and close
        public MsgAppMiddlewareOnOff()
        {
            // 255 marks Type as unset, so pack leaves out its field. The other members start at
            // their defaults, 0 and null, and are always sent when RwType is 1.
            _Type = 255;

            // w starts at 0 and is set to the packed body length by pack.
            try
            {
                msgType = new MsgType();
				msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                // App message id 88 selects this command on the device.
                msgType.msgId = 88;
                w = 0;
            }
            catch { }
        }

        #region Members
        /// <summary>
        /// Only 0x01 makes pack append the settings. 0x00, or any other value, sends just this one
        /// byte.
        /// </summary>
        private byte _RwType;
        /// <summary> 启动选项  
        /// - 0x00:read; 
        /// - 0x01:set; 
        /// </summary> 
        public byte RwType
        {
            get { return _RwType; }
            set { _RwType = value; }
        }

        private byte _OnOff;
        /// <summary> 
        /// - 0x00: Disable display;
        /// - 0x01: Enable display. 
        /// </summary> 
        public byte OnOff
        {
            get { return _OnOff; }
            set { _OnOff = value; }
        }

        /// <summary>
        /// pack sends tag 0x02 only when this is not 0xFF, so leaving it at 255 leaves out the
        /// field.
        /// </summary>
        private byte _Type;
        /// <summary> 
        /// Adapt middleware type
        /// - 0x00: Custom Protocol
        /// - 0x01 - 0x04: customer-specific protocols
        /// - 0x05: JS mode
        /// </summary> 
        public byte Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        /// <summary>
        /// App-Protocol middleware URL
        /// </summary>
        private string _Url;
        public string Url
        {
            get { return _Url; }
            set { _Url = value; }
        }

        /// <summary>
        /// App-Protocol middleware username
        /// </summary>
        private string _Username;
        /// <summary> 
        /// username
        /// Length: 32 ASCII chars
        /// </summary> 
        public string Username
        {
            get { return _Username; }
            set { _Username = value; }
        }

        /// <summary>
        /// App-Protocol middleware password
        /// </summary>
        private string _Password;
        /// <summary> 
        /// password
        /// Length: 32 ASCII chars
        /// </summary> 
        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        private string _CustomId;
        /// <summary> 
        /// App-protocol custom ID
        /// </summary> 
        public string CustomId
        {
            get { return _CustomId; }
            set { _CustomId = value; }
        }
        #endregion

        #region implementation

        /// <summary>
        /// send MsgAppMiddlewareOnOff
        /// </summary>
        public override void pack()
        {
            bool[] bits = new bool[8 * Message.BUFFER_SIZE];
            int index = 0;
            Util.ConvertIntToBitArray(_RwType, 8).CopyTo(bits, index);
            index += 8;

            // The field order is fixed: tag 0x01 for OnOff, an optional tag 0x02 for Type, then
            // tags 0x03 to 0x06 for Url, Username, Password and CustomId.
            if (1 == _RwType)
            {
                Util.ConvertIntToBitArray(0x01, 8).CopyTo(bits, index);
                index += 8;

                Util.ConvertIntToBitArray(_OnOff, 8).CopyTo(bits, index);
                index += 8;

                if (0xFF != _Type)
                {
                    Util.ConvertIntToBitArray(0x02, 8).CopyTo(bits, index);
                    index += 8;

                    Util.ConvertIntToBitArray(_Type, 8).CopyTo(bits, index);
                    index += 8;
                }

                // Each string is sent as its tag, then a 16-bit character count, then one ASCII
                // byte per character. A null or empty string still sends the tag, with a zero
                // length. For example, Url "abc" takes 1 + 2 + 3 = 6 bytes. With OnOff 1, Type
                // unset and all four strings empty, the body is 01 01 01 03 00 00 04 00 00 05 00
                // 00 06 00 00, which is 15 bytes.
                if (!String.IsNullOrEmpty(_Url))
                {
                    Util.ConvertIntToBitArray(0x03, 8).CopyTo(bits, index);
                    index += 8;

                    Util.ConvertIntToBitArray((uint)_Url.Length, 16).CopyTo(bits, index);
                    index += 16;

                    byte[] ipBytes = System.Text.Encoding.ASCII.GetBytes(_Url);
                    Util.ConvertByteArrayToBitArray(ipBytes).CopyTo(bits, index);
                    index += ipBytes.Length * 8;
                }
                else
                {
                    Util.ConvertIntToBitArray(0x03, 8).CopyTo(bits, index);
                    index += 8;

                    Util.ConvertIntToBitArray(0, 16).CopyTo(bits, index);
                    index += 16;
                }

                // Username uses the same tag, length and bytes layout as Url, under tag 0x04. An
                // empty username is still sent, with a zero length.
                if (!String.IsNullOrEmpty(_Username))
                {
                    Util.ConvertIntToBitArray(0x04, 8).CopyTo(bits, index);
                    index += 8;

                    Util.ConvertIntToBitArray((uint)_Username.Length, 16).CopyTo(bits, index);
                    index += 16;

                    byte[] ipBytes = System.Text.Encoding.ASCII.GetBytes(_Username);
                    Util.ConvertByteArrayToBitArray(ipBytes).CopyTo(bits, index);
                    index += ipBytes.Length * 8;
                }
                else
                {
                    Util.ConvertIntToBitArray(0x04, 8).CopyTo(bits, index);
                    index += 8;

                    Util.ConvertIntToBitArray(0, 16).CopyTo(bits, index);
                    index += 16;
                }

                // Password uses the same layout under tag 0x05. It goes out as plain ASCII bytes
                // within the message body.
                if (!String.IsNullOrEmpty(_Password))
                {
                    Util.ConvertIntToBitArray(0x05, 8).CopyTo(bits, index);
                    index += 8;

                    Util.ConvertIntToBitArray((uint)_Password.Length, 16).CopyTo(bits, index);
                    index += 16;

                    byte[] ipBytes = System.Text.Encoding.ASCII.GetBytes(_Password);
                    Util.ConvertByteArrayToBitArray(ipBytes).CopyTo(bits, index);
                    index += ipBytes.Length * 8;
                }
                else
                {
                    Util.ConvertIntToBitArray(0x05, 8).CopyTo(bits, index);
                    index += 8;

                    Util.ConvertIntToBitArray(0, 16).CopyTo(bits, index);
                    index += 16;
                }

                // CustomId uses the same layout under tag 0x06. It is the last field pack writes.
                if (!String.IsNullOrEmpty(_CustomId))
                {
                    Util.ConvertIntToBitArray(0x06, 8).CopyTo(bits, index);
                    index += 8;

                    Util.ConvertIntToBitArray((uint)_CustomId.Length, 16).CopyTo(bits, index);
                    index += 16;

                    byte[] ipBytes = System.Text.Encoding.ASCII.GetBytes(_CustomId);
                    Util.ConvertByteArrayToBitArray(ipBytes).CopyTo(bits, index);
                    index += ipBytes.Length * 8;
                }
                else
                {
                    Util.ConvertIntToBitArray(0x06, 8).CopyTo(bits, index);
                    index += 8;

                    Util.ConvertIntToBitArray(0, 16).CopyTo(bits, index);
                    index += 16;
                }
            }

            // Keeps only the index bits written. Every field is whole bytes, so w ends up as the
            // body length in bytes.
            bool[] tmp = new bool[index];
            Array.Copy(bits, 0, tmp, 0, index);

            cData = Util.ConvertBitArrayToByteArray(tmp);
            this.w = cData.Length;
        }

        /// <summary>
        /// receive
        /// </summary>
        public override void ackUnpack()
        {
            // Only codes 0x00 and 0x01 have text. Any other code sets RtCode and leaves RtMsg as
            // it was.
            Dictionary<byte, string> rtMsgDict = new Dictionary<byte, string>()
            {
                {0x00, "set_successful"},
                {0x01, "unsupported_features"}
            };

            if (cData != null && cData.Length > 0)
            {
                RtCode = cData[0];
                if (rtMsgDict.ContainsKey(RtCode))
                {
                    RtMsg = rtMsgDict[RtCode];
                }

                // Tagged fields are parsed only when the reply holds at least RtCode, a tag and
                // one value byte. A shorter reply only sets the result.
                if (cData.Length >= 3)
                {
                    byte[] msgDataTmp = cData;
                    BitArray bit = Util.ConvertByteArrayToBitArray(msgDataTmp);
                    // k is a bit offset that starts past RtCode. CalculateVal reads the given
                    // width at k and moves k on, and the loop stops once k passes the last byte of
                    // the reply.
                    int k = 8;
                    while (k / 8 < msgDataTmp.Length)
                    {
                        // 取出字段类型
                        byte kNo_type = (byte)Util.CalculateVal(ref bit, ref k, 8);
                        // 取出参数        
                        switch (kNo_type)
                        {
                            // Tags 0x01 and 0x02 are each followed by a one-byte value.
                            case 0x01:
                                OnOff = (byte)Util.CalculateVal(ref bit, ref k, 8);
                                break;
                            case 0x02:
                                Type = (byte)Util.CalculateVal(ref bit, ref k, 8);
                                break;
                            case 0x03:
                                // String values are copied from cData at byte offset k / 8. This
                                // offset is aligned because every earlier field is whole bytes. k
                                // is then moved past the copied bytes by hand. A zero length,
                                // which pack sends for an empty string, leaves the property
                                // unchanged rather than clearing it.
                                UInt16 urlLength = (UInt16)Util.CalculateVal(ref bit, ref k, 16);
                                if (urlLength > 0)
                                {
                                    byte[] urlByte = new byte[urlLength];
                                    Array.Copy(cData, k / 8, urlByte, 0, urlLength);
                                    Url = Encoding.ASCII.GetString(urlByte);
                                    k += 8 * urlLength;
                                }
                                break;
                            case 0x04:
                                UInt16 usernameLength = (UInt16)Util.CalculateVal(ref bit, ref k, 16);
                                if (usernameLength > 0)
                                {
                                    byte[] usernameByte = new byte[usernameLength];
                                    Array.Copy(cData, k / 8, usernameByte, 0, usernameLength);
                                    Username = Encoding.ASCII.GetString(usernameByte);
                                    k += 8 * usernameLength;
                                }
                                break;
                            case 0x05:
                                // The password is decoded as ASCII like the other strings and
                                // replaces any value the object already held.
                                UInt16 passwordLength = (UInt16)Util.CalculateVal(ref bit, ref k, 16);
                                if (passwordLength > 0)
                                {
                                    byte[] passwordByte = new byte[passwordLength];
                                    Array.Copy(cData, k / 8, passwordByte, 0, passwordLength);
                                    Password = Encoding.ASCII.GetString(passwordByte);
                                    k += 8 * passwordLength;
                                }
                                break;
                            case 0x06:
                                UInt16 customerIdLength = (UInt16)Util.CalculateVal(ref bit, ref k, 16);
                                if (customerIdLength > 0)
                                {
                                    byte[] customerIdByte = new byte[customerIdLength];
                                    Array.Copy(cData, k / 8, customerIdByte, 0, customerIdLength);
                                    CustomId = Encoding.ASCII.GetString(customerIdByte);
                                    k += 8 * customerIdLength;
                                }
                                break;

                        }
                    }
                }
            }
        }

        #endregion
    }
}
