/*
 * Drives test command id 23, which starts the reverse antenna capacitor self-calibration, and
 * decodes the reply into I, Q and S readings plus an optional SJC value. Set IsGetSJC before
 * calling pack to send the one-byte request. ackUnpack reads three bytes and, when the reply is
 * longer, a flag byte that says whether a 32-bit SJC value follows.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
    #region using

    using System;
    using System.Collections;
    using System.Collections.Generic;

    using DrataVel.Reader.Api.Utils;

    #endregion using

    public class MsgTestSJCCapacity : Message
    {

        #region Fields


        /// <summary>
        /// Only pack reads this flag; ackUnpack decodes the reply regardless of it.
        /// </summary>
        bool _isGetSJC;
        byte _valueI;
        byte _valueQ;
        byte _valueS;
        uint _sjcValue;



        public bool IsGetSJC
        {
            get { return _isGetSJC; }
            set { _isGetSJC = value; }
        }
        public byte ValueI
        {
            get { return _valueI; }
            set { _valueI = value; }
        }
        public byte ValueQ
        {
            get { return _valueQ; }
            set { _valueQ = value; }
        }
        public byte ValueS
        {
            get { return _valueS; }
            set { _valueS = value; }
        }
        public uint SjcValue
        {
            get { return _sjcValue; }
            set { _sjcValue = value; }
        }

        #endregion Fields

        #region Constructors

        /// <summary>
        /// 逆向天线电容自校准和命令
        /// </summary>
        public MsgTestSJCCapacity()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_TEST;
                msgType.msgId = 23;
                w = 0;
            }
            catch { }
        }

        #endregion Constructors
        /// <summary>
        /// 报文数据编码
        /// </summary>
        public override void pack()
        {
            // When IsGetSJC is false, pack writes nothing and cData and w keep their earlier
            // values; on a new instance w is 0.
            if (this._isGetSJC)
            {
                bool[] bTempBytes = new bool[8 * Message.BUFFER_SIZE];
                int startIndex = 0;
                Util.ConvertIntToBitArray(1, 8).CopyTo(bTempBytes, startIndex);//CMD LIST SIZE
                startIndex += 8;
                bool[] bCommand = new bool[startIndex];
                Array.Copy(bTempBytes, 0, bCommand, 0, startIndex);
                this.cData = Util.ConvertBitArrayToByteArray(bCommand);
                this.w = this.cData.Length;
            }
        }
        /// <summary>
        /// 报文数据解码 
        /// </summary>
        public override void ackUnpack()
        {
            // Any non-empty reply is decoded, and its first three bytes become ValueI, ValueQ and
            // ValueS in that order.
            if (this.cData != null && this.cData.Length != 0)
            {
                int indx = 0;
                BitArray temp = Util.ConvertByteArrayToBitArray(cData);
                this._valueI = (byte)Util.CalculateVal(ref temp, ref indx, 8);
                this._valueQ = (byte)Util.CalculateVal(ref temp, ref indx, 8);
                this._valueS = (byte)Util.CalculateVal(ref temp, ref indx, 8);
                // Bytes beyond the third begin with a flag, and only a flag of 1 means a 32-bit
                // SjcValue follows, as in an 8-byte reply whose fourth byte is 1. With any other
                // flag, or a reply of three bytes or fewer, SjcValue keeps its previous value.
                if (this.cData.Length > 3)
                {
                    byte existsCap = (byte)Util.CalculateVal(ref temp, ref indx, 8);
                    if (1 == existsCap)
                    {
                        this._sjcValue = (uint)Util.CalculateVal(ref temp, ref indx, 32);
                    }
                }
                // The reply has no status byte, so a decoded reply is recorded as success with
                // code 0.
                this.RtCode = 0;
            }
        }

    }
}
