/*
 * Builds and parses the app command with message id 102, which opens an app that uploads tag data
 * and includes sorter settings, or reads it back. The constructor marks every optional setting as
 * unset with its all-ones value: 255 for OnOff and 65535 for the 16-bit fields. pack writes a
 * leading RwType byte. Only when RwType is 0x01 does it add one tagged field for each setting that
 * differs from its sentinel. ackUnpack reads the device reply into the same properties. The first
 * byte becomes RtCode and RtMsg, and any tagged fields after it overwrite the matching settings,
 * so a read reply fills the object that pack would send.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;
using System.Collections;
using System.Text;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Class implement: 
    /// MsgAppJDSorter  1.13.4.33. App of uploading tag data (include sorter)
    /// </summary>
    public class MsgAppJDSorter : Message
    {
        // 33. App of uploading tag data (include sorter)

        public MsgAppJDSorter()
        {
            // 255 and 65535 are sentinels meaning "not set". pack skips any setting that still
            // holds one, so a caller only assigns the settings it wants to send.
            _OnOff = 255;

            _ServerPort = 65535;

            _LineSpeed = 65535;

            _PackageInterval = 65535;

            _PackageMinWidth = 65535;

            _TriggerOffset = 65535;

            _FilterCount = 65535;

            _GkNo = 65535;
            // Marks the message as an app command with id 102 and an empty body. pack later sets w
            // to the real body length.
            try
            {
                msgType = new MsgType();
				msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 102;
                w = 0;
            }
            catch { }
        }

        #region Members
        /// <summary>
        /// Only 0x01 makes pack append the settings. Any other value sends just this one byte.
        /// </summary>
        private byte _RwType;
        /// <summary> Startup options
        ///  - 0x00: Read date / close app;
        ///  - 0x01: open app.
        /// </summary> 
        public byte RwType
        {
            get { return _RwType; }
            set { _RwType = value; }
        }

        private byte _OnOff;
        /// <summary> 
        ///  - 0x00:  close report;
        ///  - 0x01:  Open report;
        /// </summary> 
        public byte OnOff
        {
            get { return _OnOff; }
            set { _OnOff = value; }
        }

        private string _ServerIp;
        /// <summary> 
        /// Cloud plate IP address
        /// </summary> 
        public string ServerIp
        {
            get { return _ServerIp; }
            set { _ServerIp = value; }
        }

        private UInt16 _ServerPort;
        /// <summary> 
        /// Cloud plate Port number
        /// </summary> 
        public UInt16 ServerPort
        {
            get { return _ServerPort; }
            set { _ServerPort = value; }
        }

        private UInt16 _LineSpeed;
        /// <summary> 
        /// Task Line speed
        /// 0 - 20000
        /// </summary> 
        public UInt16 LineSpeed
        {
            get { return _LineSpeed; }
            set { _LineSpeed = value; }
        }

        private UInt16 _PackageInterval;
        /// <summary> 
        /// Package interval
        ///  - Package interval：100mm-15000mm
        /// </summary> 
        public UInt16 PackageInterval
        {
            get { return _PackageInterval; }
            set { _PackageInterval = value; }
        }

        private UInt16 _PackageMinWidth;
        /// <summary> 
        /// Minimum package width
        ///  - 0-5000mm
        /// </summary> 
        public UInt16 PackageMinWidth
        {
            get { return _PackageMinWidth; }
            set { _PackageMinWidth = value; }
        }

        private UInt16 _TriggerOffset;
        /// <summary> 
        /// Trigger offset 
        /// </summary> 
        public UInt16 TriggerOffset
        {
            get { return _TriggerOffset; }
            set { _TriggerOffset = value; }
        }

        private UInt16 _FilterCount;
        /// <summary> 
        /// Number of filter windows
        ///  - 1-20
        /// </summary> 
        public UInt16 FilterCount
        {
            get { return _FilterCount; }
            set { _FilterCount = value; }
        }

        private UInt16 _GkNo;
        /// <summary> 
        /// Equipment cargo channel number
        /// 1-128
        /// </summary> 
        public UInt16 GkNo
        {
            get { return _GkNo; }
            set { _GkNo = value; }
        }
        #endregion

        #region implementation

        /// <summary>
        /// send MsgAppJDSorter
        /// </summary>
        public override void pack()
        {
            // The scratch bit array is sized to the largest body, Message.BUFFER_SIZE bytes. index
            // counts the bits written so far, and only that prefix is kept at the end.
            bool[] bits = new bool[8 * Message.BUFFER_SIZE];
            int index = 0;
            Util.ConvertIntToBitArray(_RwType, 8).CopyTo(bits, index);
            index += 8;

            // Each setting is written as a one-byte tag followed by its value: 8 bits for OnOff
            // and 16 bits for the numeric fields. The tags are 0x01 to 0x08, and 0xFF for GkNo.
            // For example, RwType 0x01 with only ServerPort set gives 01, then 03, then the port
            // in two bytes: a 4-byte body.
            if (0x01 == _RwType)
            {
                if (0xFF != _OnOff)
                {
                    Util.ConvertIntToBitArray(0x01, 8).CopyTo(bits, index);
                    index += 8;

                    Util.ConvertIntToBitArray(_OnOff, 8).CopyTo(bits, index);
                    index += 8;
                }

                // The IP is sent as tag 0x02, then a 16-bit length, then one ASCII byte per
                // character. A null or empty IP sends nothing. A 9-character IP takes 1 + 2 + 9 =
                // 12 bytes.
                if (!String.IsNullOrEmpty(_ServerIp))
                {
                    
                    Util.ConvertIntToBitArray(0x02, 8).CopyTo(bits, index);
                    index += 8;

                    Util.ConvertIntToBitArray((uint)_ServerIp.Length, 16).CopyTo(bits, index);
                    index += 16;

                    byte[] ipBytes = System.Text.Encoding.ASCII.GetBytes(_ServerIp);
                    Util.ConvertByteArrayToBitArray(ipBytes).CopyTo(bits, index);
                    index += ipBytes.Length * 8;
                }

                if (0xFFFF != _ServerPort)
                {
                    Util.ConvertIntToBitArray(0x03, 8).CopyTo(bits, index);
                    index += 8;

                    Util.ConvertIntToBitArray(_ServerPort, 16).CopyTo(bits, index);
                    index += 16;
                }

                if (0xFFFF != _LineSpeed)
                {
                    Util.ConvertIntToBitArray(0x04, 8).CopyTo(bits, index);
                    index += 8;

                    Util.ConvertIntToBitArray(_LineSpeed, 16).CopyTo(bits, index);
                    index += 16;
                }

                if (0xFFFF != _PackageInterval)
                {
                    Util.ConvertIntToBitArray(0x05, 8).CopyTo(bits, index);
                    index += 8;

                    Util.ConvertIntToBitArray(_PackageInterval, 16).CopyTo(bits, index);
                    index += 16;
                }

                if (0xFFFF !=_PackageMinWidth)
                {
                    Util.ConvertIntToBitArray(0x06, 8).CopyTo(bits, index);
                    index += 8;

                    Util.ConvertIntToBitArray(_PackageMinWidth, 16).CopyTo(bits, index);
                    index += 16;
                }

                if (0xFFFF != _TriggerOffset)
                {
                    Util.ConvertIntToBitArray(0x07, 8).CopyTo(bits, index);
                    index += 8;

                    Util.ConvertIntToBitArray(_TriggerOffset, 16).CopyTo(bits, index);
                    index += 16;
                }

                if (0xFFFF != _FilterCount)
                {
                    Util.ConvertIntToBitArray(0x08, 8).CopyTo(bits, index);
                    index += 8;

                    Util.ConvertIntToBitArray(_FilterCount, 16).CopyTo(bits, index);
                    index += 16;
                }

                if (0xFFFF != _GkNo)
                {
                    Util.ConvertIntToBitArray(0xFF, 8).CopyTo(bits, index);
                    index += 8;

                    Util.ConvertIntToBitArray(_GkNo, 16).CopyTo(bits, index);
                    index += 16;
                }
            }

            // Trims the scratch array to the bits actually written. index is always a multiple of
            // 8, so the conversion yields whole bytes and w becomes the body length in bytes.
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
            // These are the result codes the device may return in the first reply byte. Any other
            // code sets RtCode but leaves RtMsg as it was.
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

                // Three bytes is the shortest reply that carries a field: RtCode, a tag and a
                // one-byte value. A reply of one or two bytes only sets the result code.
                if (cData.Length >= 3)
                {
                    byte[] msgDataTmp = cData;
                    BitArray bit = Util.ConvertByteArrayToBitArray(msgDataTmp);
                    // k is a bit offset that starts just after RtCode. Each CalculateVal call
                    // reads the given number of bits at k and moves k past them, which is what
                    // lets the loop end once k reaches the end of the reply.
                    int k = 8;
                    while (k / 8 < msgDataTmp.Length)
                    {
                        // 取出字段类型
                        byte kNo_type = (byte)Util.CalculateVal(ref bit, ref k, 8);
                        // 取出参数        
                        switch (kNo_type)
                        {
                            case 0x01: 
                                OnOff = (byte)Util.CalculateVal(ref bit, ref k, 8);
                                break;
                            case 0x02: 
                                // The IP bytes are copied straight from cData at byte offset k /
                                // 8. This works because every field before them is a whole number
                                // of bytes. k is then advanced by hand, since these bytes were not
                                // read through CalculateVal. A zero length leaves ServerIp
                                // unchanged.
                                UInt16 ServerIpLength = (UInt16)Util.CalculateVal(ref bit, ref k, 16);
                                if (ServerIpLength > 0)
                                {
                                    byte[] byServerIp = new byte[ServerIpLength];
                                    Array.Copy(cData, k / 8, byServerIp, 0, ServerIpLength);
                                    ServerIp = Encoding.ASCII.GetString(byServerIp);
                                    k += 8 * ServerIpLength;
                                }
                                break;
                            case 0x03: 
                                // Each 16-bit field overwrites its property. A field missing from
                                // the reply keeps its sentinel from the constructor, or whatever
                                // value it held before.
                                ServerPort = (UInt16)Util.CalculateVal(ref bit, ref k, 16);
                                break;
                            case 0x04: 
                                LineSpeed = (UInt16)Util.CalculateVal(ref bit, ref k, 16);
                                break;
                            case 0x05:
                                PackageInterval = (UInt16)Util.CalculateVal(ref bit, ref k, 16);
                                break;
                            case 0x06:
                                PackageMinWidth = (UInt16)Util.CalculateVal(ref bit, ref k, 16);
                                break;
                            case 0x07:
                                TriggerOffset = (UInt16)Util.CalculateVal(ref bit, ref k, 16);
                                break;
                            case 0x08:
                                FilterCount = (UInt16)Util.CalculateVal(ref bit, ref k, 16);
                                break;
                            case 0xFF:
                                GkNo = (UInt16)Util.CalculateVal(ref bit, ref k, 16);
                                break;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
