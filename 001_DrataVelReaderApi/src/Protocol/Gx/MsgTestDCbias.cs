/*
 * Holds three test commands for the RF circuit's DC bias: id 1 sets a signed bias value with an
 * option byte, id 2 reads the current value back, and id 6 asks the device to tune it
 * automatically. Each class sets its message type in the constructor, writes any payload in pack
 * and decodes the reply in ackUnpack; the get and auto commands carry no payload. Set and get
 * share the same signed 8-bit encoding, so a value written by one reads back unchanged through the
 * other.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
    #region using

    using DrataVel.Reader.Api.Utils;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    #endregion using

    #region MsgMsgTestDCbias

    /// <summary>
    /// 设置RF电路直流偏置
    /// </summary>
    public class MsgTestDCbias : Message
    {
        #region Fields

        /// <summary>
        /// The signed bias value, sent as its raw two's-complement byte.
        /// </summary>
        private sbyte _param;

        /// <summary>
        /// Sent as the second byte, after the bias value.
        /// </summary>
        private byte _optionType;

        public sbyte Param
        {
            get { return _param; }
            set { _param = value; }
        }

        public byte OptionType
        {
            get { return _optionType; }
            set { _optionType = value; }
        }

        /// <summary>
        /// 设置RF电路直流偏置
        /// </summary>
        public MsgTestDCbias()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_TEST;
                msgType.msgId = 1;
                w = 0;
            }
            catch { }
        }

        #endregion Constructors
        /// <summary>
        /// /报文数据编码
        /// </summary>
        public override void pack()
        {
            bool[] bTempBytes = new bool[Message.BUFFER_SIZE * 8];
            int startIndex = 0;
            // Casting the sbyte to byte keeps its bit pattern, so -3 goes out as 253 (binary
            // 11111101) and 5 goes out as 5.
            Util.ConvertIntToBitArray((byte)this._param, 8).CopyTo(bTempBytes, startIndex);
            startIndex += 8;
            Util.ConvertIntToBitArray(this._optionType, 8).CopyTo(bTempBytes, startIndex);
            startIndex += 8;
            // The payload is exactly 16 bits, with the bias first and the option second.
            bool[] bCommand = new bool[startIndex];
            Array.Copy(bTempBytes, 0, bCommand, 0, startIndex);
            this.cData = Util.ConvertBitArrayToByteArray(bCommand);
            this.w = this.cData.Length;
        }
        /// <summary>
        /// 报文数据解码 
        /// </summary>
        public override void ackUnpack()
        {
            Dictionary<byte, string> dictEntrys = new Dictionary<byte, string>
            {
                { 0, "success" },{ 1, "Invalid Parameter" },{2,"Firmware not Support"}
            };

            // A one-byte reply with code 0, 1 or 2 gets a text; other codes set RtCode only, and
            // any other length leaves both untouched.
            if (this.cData != null && this.cData.Length == 1)
            {
                this.RtCode = cData[0];
                if (dictEntrys.ContainsKey(RtCode))
                {
                    this.RtMsg = dictEntrys[this.RtCode];
                }
            }
        }
    }

    #endregion MsgMsgRadioSetDCbias

    #region MsgMsgTestDCbiasGet

    /// <summary>
    /// MsgMsgTestDCbiasGet
    /// </summary>
    public class MsgTestDCbiasGet : Message
    {
        #region Fields

        /// <summary>
        /// Filled by ackUnpack from the reply; pack does not read it.
        /// </summary>
        private sbyte _param;

        public sbyte Param
        {
            get { return _param; }
            set { _param = value; }
        }

        /// <summary>
        /// MsgMsgTestDCbiasGet
        /// </summary>
        public MsgTestDCbiasGet()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_TEST;
                msgType.msgId = 2;
                w = 0;
            }
            catch { }
        }

        #endregion Constructors

        /// <summary>
        /// /报文数据编码
        /// </summary>
        public override void pack()
        {
        }
        /// <summary>
        /// 报文数据解码 
        /// </summary>
        public override void ackUnpack()
        {
            // Any non-empty reply is accepted, and only its first 8 bits are read; extra bytes are
            // ignored.
            if (this.cData != null && this.cData.Length != 0)
            {
                int indx = 0;
                BitArray temp = Util.ConvertByteArrayToBitArray(cData);
                // The double cast undoes the encoding used by MsgTestDCbias.pack: a reply byte of
                // 253 stays 253 as a byte and becomes -3 as an sbyte.
                this._param = (sbyte)(byte)Util.CalculateVal(ref temp, ref indx, 8);
                // This reply has no status byte, so a decoded value counts as success.
                this.RtCode = 0;
            }
        }
    }

    #endregion MsgMsgTestDCbiasGet

    #region MsgTestDCbiasAuto

    /// <summary>
    /// Requests automatic DC bias calibration. pack adds no payload, so w stays 0, and the reply is
    /// a single status byte meaning success or fail.
    /// </summary>
    public class MsgTestDCbiasAuto : Message
    {
        /// <summary>
        /// 自动DC
        /// </summary>
        public MsgTestDCbiasAuto()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_TEST;
                msgType.msgId = 6;
                w = 0;
            }
            catch { }
        }

        /// <summary>
        /// 报文数据编码
        /// </summary>
        public override void pack()
        {
        }
        /// <summary>
        /// 报文数据解码 
        /// </summary>
        public override void ackUnpack()
        {
            Dictionary<byte, string> dictEntrys = new Dictionary<byte, string>
            {
                { 0, "success" },{ 1, "fail" }
            };

            if (this.cData != null && this.cData.Length == 1)
            {
                this.RtCode = cData[0];
                if (dictEntrys.ContainsKey(RtCode))
                {
                    this.RtMsg = dictEntrys[this.RtCode];
                }
            }
        }
    }

    #endregion MsgTestDCbiasAuto
}
