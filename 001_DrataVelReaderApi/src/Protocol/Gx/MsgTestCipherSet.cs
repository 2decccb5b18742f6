/*
 * Sends test command id 26 carrying a cipher given as a hex string, and reads back a one-byte
 * result: success, invalid cipher or locked. pack turns the hex text into bytes and writes them
 * behind a length field.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
    #region using

    using DrataVel.Reader.Api.Utils;
    using System;
    using System.Collections.Generic;

    #endregion using

    public class MsgTestCipherSet : Message
    {
        private string _cipher;

        public string Cipher
        {
            get { return _cipher; }
            set { _cipher = value; }
        }

        public MsgTestCipherSet()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_TEST;
                msgType.msgId = 26;
                w = 0;
            }
            catch { }

        }

        public override void pack()
        {
            bool[] bTempBytes = new bool[Message.BUFFER_SIZE * 8];
            int startIndex = 0;
            // A null or empty Cipher yields an empty payload, and w is set to 0.
            if (!string.IsNullOrEmpty(this._cipher))
            {
                byte[] cipherBytes = Util.ConvertHexStringToByteArray(this._cipher);
                // The 16-bit length counts bytes, not bits or hex characters. If the hex string
                // converts to 3 bytes, the field holds 3 and 24 data bits follow, 40 bits in all.
                // The length field plus the bytes must fit in BUFFER_SIZE bytes, or the copy into
                // bTempBytes throws.
                Util.ConvertIntToBitArray((uint)cipherBytes.Length, 16).CopyTo(bTempBytes, startIndex);
                startIndex += 16;//与密码长度数值转为bool数组长度等长
                Util.ConvertByteArrayToBitArray(cipherBytes).CopyTo(bTempBytes, startIndex);
                startIndex += cipherBytes.Length * 8;//与密码长度数值转为bool数组长度相同
            }
            bool[] bCommand = new bool[startIndex];
            Array.Copy(bTempBytes, 0, bCommand, 0, startIndex);
            this.cData = Util.ConvertBitArrayToByteArray(bCommand);
            this.w = this.cData.Length;
        }

        public override void ackUnpack()
        {
            Dictionary<byte, string> dictEntrys = new Dictionary<byte, string>
            {
                { 0, "success" },{ 1, "Invailid Cipher" },{2,"lock"}
            };

            // Only a single-byte reply is read; codes outside 0 to 2 set RtCode without RtMsg.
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
