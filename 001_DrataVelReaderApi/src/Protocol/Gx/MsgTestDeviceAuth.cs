/*
 * Sends test command id 27 for device authentication. The payload is an optional hex cipher with a
 * 16-bit byte-count prefix, followed in every case by an 8-bit type byte. The reply is a single
 * status byte that maps to success or fail.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
    #region using

    using DrataVel.Reader.Api.Utils;
    using System;
    using System.Collections.Generic;

    #endregion using

    public class MsgTestDeviceAuth : Message
    {
        private string _cipher;
        private byte _type;

        public string Cipher
        {
            get { return _cipher; }
            set { _cipher = value; }
        }

        public byte Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public MsgTestDeviceAuth()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_TEST;
                msgType.msgId = 27;
                w = 0;
            }
            catch { }

        }

        public override void pack()
        {
            bool[] bTempBytes = new bool[Message.BUFFER_SIZE * 8];
            int startIndex = 0;
            // Without a cipher the length field is left out too, so the payload starts directly
            // with the type byte.
            if (!string.IsNullOrEmpty(this._cipher))
            {
                byte[] cipherBytes = Util.ConvertHexStringToByteArray(this._cipher);
                Util.ConvertIntToBitArray((uint)cipherBytes.Length, 16).CopyTo(bTempBytes, startIndex);
                startIndex += 16;//与密码长度数值转为bool数组长度等长
                Util.ConvertByteArrayToBitArray(cipherBytes).CopyTo(bTempBytes, startIndex);
                startIndex += cipherBytes.Length * 8;//与密码长度数值转为bool数组长度相同
            }
            // Type is written after the cipher whether or not a cipher was given: with no cipher
            // the payload is 8 bits, and with a 4-byte cipher it is 16 + 32 + 8 = 56 bits.
            Util.ConvertIntToBitArray(this._type, 8).CopyTo(bTempBytes, startIndex);
            startIndex += 8;
            bool[] bCommand = new bool[startIndex];
            Array.Copy(bTempBytes, 0, bCommand, 0, startIndex);
            this.cData = Util.ConvertBitArrayToByteArray(bCommand);
            this.w = this.cData.Length;
        }

        public override void ackUnpack()
        {
            Dictionary<byte, string> dictEntrys = new Dictionary<byte, string>
            {
                { 0, "success" },{ 1, "fail" }
            };

            // Only a one-byte reply is decoded; codes other than 0 and 1 set RtCode and leave
            // RtMsg as it was.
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
}
