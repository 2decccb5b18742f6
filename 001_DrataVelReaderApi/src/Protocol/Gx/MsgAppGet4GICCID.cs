/*
 * Requests the ICCID with app message 0x62 and an empty body, then parses the reply. ackUnpack
 * reads a 16-bit length from the start of cData and that many ASCII bytes into Iccid. It sets
 * RtCode to 0 whenever any reply bytes arrived.
 */
using DrataVel.Reader.Api.Utils;
using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 获取ICCID
    /// </summary>
    public class MsgAppGet4gICCID : Message
    {
        #region 属性
        private string _iccid;
        /// <summary>
        /// ICCID
        /// </summary>
        public string Iccid
        {
            get { return _iccid; }
            set { _iccid = value; }
        }
        #endregion
        public MsgAppGet4gICCID()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 0x62;
                w = 0;
            }
            catch
            {
            }
        }
        /// <summary>
        /// No body is sent; w stays 0 from the constructor.
        /// </summary>
        public override void pack()
        {
        }
        public override void ackUnpack()
        {
            if (cData != null && cData.Length > 0)
            {
                int pos = 0;
                System.Collections.BitArray ba = Util.ConvertByteArrayToBitArray(cData);
                if ((pos / 8) < cData.Length)
                {
                    // Example: a length of 20 followed by 20 ASCII bytes gives a 20-character
                    // Iccid; a length of 0 leaves Iccid unchanged.
                    ushort len = (ushort)Util.CalculateVal(ref ba, ref pos, 16);
                    if (len > 0)
                    {
                        byte[] data = new byte[len];
                        Array.Copy(cData, pos / 8, data, 0, len);
                        _iccid = System.Text.Encoding.ASCII.GetString(data);
                        pos += 8 * len;
                    }
                }
                // Set to 0 for any non-empty reply, whatever length was parsed.
                RtCode = 0x00;
            }
        }
    }
}
