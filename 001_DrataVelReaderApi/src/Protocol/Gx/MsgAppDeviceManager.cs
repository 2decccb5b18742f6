/*
 * Builds and parses an app-type request (message ID 101) that reads or writes the on/off switch,
 * key string and three server URLs. The request body is one read/write byte. Only on a write is it
 * followed by optional tagged parameters. The constructor sets OnOff to 0xFF, which pack treats as
 * unset and leaves out. pack writes bits into a scratch buffer, trims it to the bits used, stores
 * the bytes in cData and their count in w. ackUnpack reads the reply from cData: a return code in
 * byte 0, then tagged fields that overwrite the matching properties.
 */
using DrataVel.Reader.Api.Utils;
using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 透传模式
    /// </summary>
    public class MsgAppDeviceManager : Message
    {
        #region 属性
        /// <summary>
        /// Only the value 1 makes pack append parameters; any other value sends this single byte.
        /// </summary>
        private byte _rwType;
        /// <summary>
        /// 0 为读 1为写
        /// </summary>
        public byte RwType
        {
            get { return _rwType; }
            set { _rwType = value; }
        }
        /// <summary>
        /// 0xFF leaves tag 0x01 out of a write; ackUnpack overwrites this field with the byte that
        /// follows tag 0x01 in a reply.
        /// </summary>
        private byte _onOff;
        /// <summary>
        /// 关闭打开透传 255为读取状态
        /// </summary>
        public byte OnOff
        {
            get { return _onOff; }
            set { _onOff = value; }
        }
        /// <summary>
        /// Null or empty leaves tag 0x02 out of a write.
        /// </summary>
        private string _cipher;
        /// <summary>
        /// 识读器密钥
        /// </summary>
        public string Cipher
        {
            get { return _cipher; }
            set { _cipher = value; }
        }
        private string _mainServerUrl;
        /// <summary>
        /// 主服务器URL
        /// </summary>
        public string MainServerUrl
        {
            get { return _mainServerUrl; }
            set { _mainServerUrl = value; }
        }
        private string _backServerUrl1;
        /// <summary>
        /// 备用URL1
        /// </summary>
        public string BackServerUrl1
        {
            get { return _backServerUrl1; }
            set { _backServerUrl1 = value; }
        }
        private string _backServerUrl2;
        /// <summary>
        /// 备用URL2
        /// </summary>
        public string BackServerUrl2
        {
            get { return _backServerUrl2; }
            set { _backServerUrl2 = value; }
        }
        #endregion
        public MsgAppDeviceManager()
        {
            // Starting at 0xFF means a write built without setting OnOff carries no tag 0x01.
            _onOff = 0xFF;
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 101;
                // w holds the body length; it stays 0 until pack sets it to the packed byte count.
                w = 0;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Write layout: the rwType byte, then each set field in the fixed order of tags 1 to 5.
        /// OnOff is a tag byte plus one value byte. Each string is a tag byte, a 16-bit length and
        /// its ASCII bytes.
        /// </summary>
        public override void pack()
        {
            // Scratch space of BUFFER_SIZE bytes expressed in bits; parameterIndex counts the bits
            // written so far.
            bool[] cnt_bits = new bool[8 * BUFFER_SIZE];
            int parameterIndex = 0;

            //rwType
            Util.ConvertIntToBitArray(_rwType, 8).CopyTo(cnt_bits, parameterIndex);
            parameterIndex += 8;

            // A read sends only the rwType byte, so rwType 0 gives a one-byte body.
            if (1 == _rwType)
            {

                //OnOff
                if (0xFF != _onOff)
                {
                    //parameter tag  
                    Util.ConvertIntToBitArray(1, 8).CopyTo(cnt_bits, parameterIndex);
                    parameterIndex += 8;
                    Util.ConvertIntToBitArray(_onOff, 8).CopyTo(cnt_bits, parameterIndex);
                    parameterIndex += 8;
                }


                //Cipher
                if (!string.IsNullOrEmpty(_cipher))
                {
                    //parameter tag  
                    Util.ConvertIntToBitArray(2, 8).CopyTo(cnt_bits, parameterIndex);
                    parameterIndex += 8;
                    // The length field is the character count; ASCII.GetBytes yields one byte per
                    // character, so it matches the byte count advanced below.
                    Util.ConvertIntToBitArray((uint)_cipher.Length, 16).CopyTo(cnt_bits, parameterIndex);
                    parameterIndex += 16;
                    byte[] bytes = System.Text.Encoding.ASCII.GetBytes(_cipher);
                    Util.ConvertByteArrayToBitArray(bytes).CopyTo(cnt_bits, parameterIndex);
                    // Example: Cipher "abc" adds 8 + 16 + 24 = 48 bits: tag 2, length 3, then
                    // three bytes.
                    parameterIndex += bytes.Length * 8;
                }

                //MainServerUrl
                if (!string.IsNullOrEmpty(_mainServerUrl))
                {
                    //parameter tag  
                    Util.ConvertIntToBitArray(3, 8).CopyTo(cnt_bits, parameterIndex);
                    parameterIndex += 8;
                    Util.ConvertIntToBitArray((uint)_mainServerUrl.Length, 16).CopyTo(cnt_bits, parameterIndex);
                    parameterIndex += 16;
                    byte[] bytes = System.Text.Encoding.ASCII.GetBytes(_mainServerUrl);
                    Util.ConvertByteArrayToBitArray(bytes).CopyTo(cnt_bits, parameterIndex);
                    parameterIndex += bytes.Length * 8;
                }


                //BackServerUrl1
                if (!string.IsNullOrEmpty(_backServerUrl1))
                {
                    //parameter tag  
                    Util.ConvertIntToBitArray(4, 8).CopyTo(cnt_bits, parameterIndex);
                    parameterIndex += 8;
                    Util.ConvertIntToBitArray((uint)_backServerUrl1.Length, 16).CopyTo(cnt_bits, parameterIndex);
                    parameterIndex += 16;
                    byte[] bytes = System.Text.Encoding.ASCII.GetBytes(_backServerUrl1);
                    Util.ConvertByteArrayToBitArray(bytes).CopyTo(cnt_bits, parameterIndex);
                    parameterIndex += bytes.Length * 8;
                }

                //BackServerUrl2
                if (!string.IsNullOrEmpty(_backServerUrl2))
                {
                    //parameter tag  
                    Util.ConvertIntToBitArray(5, 8).CopyTo(cnt_bits, parameterIndex);
                    parameterIndex += 8;
                    Util.ConvertIntToBitArray((uint)_backServerUrl2.Length, 16).CopyTo(cnt_bits, parameterIndex);
                    parameterIndex += 16;
                    byte[] bytes = System.Text.Encoding.ASCII.GetBytes(_backServerUrl2);
                    Util.ConvertByteArrayToBitArray(bytes).CopyTo(cnt_bits, parameterIndex);
                    parameterIndex += bytes.Length * 8;
                }

            }
            // Trims the scratch buffer to the bits actually written, so cData holds no trailing
            // unused bytes; a read yields 8 bits and one byte.
            bool[] cnt_bits_result = new bool[parameterIndex];
            Array.Copy(cnt_bits, 0, cnt_bits_result, 0, parameterIndex);
            cData = Util.ConvertBitArrayToByteArray(cnt_bits_result);
            w = cData.Length;
        }
        /// <summary>
        /// Reply layout: byte 0 is a return code. If the reply has at least 3 bytes, tagged fields
        /// follow from bit 8 until the read position reaches the end.
        /// </summary>
        public override void ackUnpack()
        {
            // Known return codes get a message text; any other code leaves RtMsg unchanged.
            System.Collections.Generic.Dictionary<Byte, string> rtCode = new System.Collections.Generic.Dictionary<byte, string>() { { 0x00, "Z8yCaCJV13" }, { 0x01, "ejU9i7fJBW" } };
            if (cData != null && cData.Length > 0)
            {
                RtCode = cData[0];
                if (rtCode.ContainsKey(RtCode))
                    RtMsg = rtCode[RtCode];
                // The shortest tagged field, tag 0x01 plus its value byte, needs two bytes after
                // the code, hence the minimum of 3.
                if (cData.Length >= 3)
                {
                    System.Collections.BitArray ba = Util.ConvertByteArrayToBitArray(cData);
                    // pos is a bit offset that CalculateVal advances by the width it reads;
                    // starting at 8 skips the return-code byte.
                    int pos = 8;
                    // An unrecognised tag consumes only its own byte, and the loop goes on with
                    // the next byte.
                    while ((pos / 8) < cData.Length)
                    {
                        byte tagID = (byte)Util.CalculateVal(ref ba, ref pos, 8);
                        switch (tagID)
                        {
                            case 0x01:
                                _onOff = (byte)Util.CalculateVal(ref ba, ref pos, 8);
                                break;
                            case 0x02:
                                // len is declared in this case and reused by the later cases,
                                // since a switch block shares one scope.
                                ushort len = (ushort)Util.CalculateVal(ref ba, ref pos, 16);
                                // A zero length stores nothing and leaves the previous string in
                                // place.
                                if (len > 0)
                                {
                                    byte[] data = new byte[len];
                                    // pos / 8 turns the bit offset into the byte index where the
                                    // string starts; pos then skips its len bytes.
                                    Array.Copy(cData, pos / 8, data, 0, len);
                                    _cipher = System.Text.Encoding.ASCII.GetString(data);
                                    pos += 8 * len;
                                }
                                break;
                            case 0x03:
                                {
                                    len = (ushort)Util.CalculateVal(ref ba, ref pos, 16);
                                    if (len > 0)
                                    {
                                        byte[] data = new byte[len];
                                        Array.Copy(cData, pos / 8, data, 0, len);
                                        _mainServerUrl = System.Text.Encoding.ASCII.GetString(data);
                                        pos += 8 * len;
                                    }
                                    break;
                                }
                            case 0x04:
                                {
                                    len = (ushort)Util.CalculateVal(ref ba, ref pos, 16);
                                    if (len > 0)
                                    {
                                        byte[] data = new byte[len];
                                        Array.Copy(cData, pos / 8, data, 0, len);
                                        _backServerUrl1 = System.Text.Encoding.ASCII.GetString(data);
                                        pos += 8 * len;
                                    }
                                    break;
                                }
                            case 0x05:
                                {
                                    len = (ushort)Util.CalculateVal(ref ba, ref pos, 16);
                                    if (len > 0)
                                    {
                                        byte[] data = new byte[len];
                                        Array.Copy(cData, pos / 8, data, 0, len);
                                        _backServerUrl2 = System.Text.Encoding.ASCII.GetString(data);
                                        pos += 8 * len;
                                    }
                                    break;
                                }
                        }
                    }
                }
            }
        }
    }
}
