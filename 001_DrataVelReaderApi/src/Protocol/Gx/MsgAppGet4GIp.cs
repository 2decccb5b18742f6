/*
 * Requests the 4G IP settings with app message 0x50 and an empty body, and parses the reply into
 * three dotted IPv4 strings. ackUnpack reads twelve consecutive bytes through one shared bit
 * position: four for the IP, four for the mask, four for the gateway. It then sets RtCode to 0.
 */
using DrataVel.Reader.Api.Utils;
using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 获取4G网关IP地址掩码
    /// </summary>
    public class MsgAppGet4GIp : Message
    {
        #region 属性
        private string _iP;
        /// <summary>
        /// IP
        /// </summary>
        public string IP
        {
            get { return _iP; }
            set { _iP = value; }
        }
        private string _mask;
        /// <summary>
        /// 掩码
        /// </summary>
        public string Mask
        {
            get { return _mask; }
            set { _mask = value; }
        }
        private string _gateway;
        /// <summary>
        /// 网关
        /// </summary>
        public string Gateway
        {
            get { return _gateway; }
            set { _gateway = value; }
        }
        #endregion
        public MsgAppGet4GIp()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 0x50;
                w = 0;
            }
            catch
            {
            }
        }
        public override void pack()
        {
        }
        public override void ackUnpack()
        {
            if (cData != null && cData.Length > 0)
            {
                // pos is a bit offset that each 8-bit CalculateVal call advances, so the twelve
                // calls walk bytes 0 to 11 in order.
                int pos = 0;
                System.Collections.BitArray ba = Util.ConvertByteArrayToBitArray(cData);
                _iP = Convert.ToByte(Util.CalculateVal(ref ba, ref pos, 8)).ToString() + "." + Convert.ToByte(Util.CalculateVal(ref ba, ref pos, 8)).ToString() + "." + Convert.ToByte(Util.CalculateVal(ref ba, ref pos, 8)).ToString() + "." + Convert.ToByte(Util.CalculateVal(ref ba, ref pos, 8)).ToString();
                _mask = Convert.ToByte(Util.CalculateVal(ref ba, ref pos, 8)).ToString() + "." + Convert.ToByte(Util.CalculateVal(ref ba, ref pos, 8)).ToString() + "." + Convert.ToByte(Util.CalculateVal(ref ba, ref pos, 8)).ToString() + "." + Convert.ToByte(Util.CalculateVal(ref ba, ref pos, 8)).ToString();
                // Bytes 8 to 11 give the gateway in the same dotted form.
                _gateway = Convert.ToByte(Util.CalculateVal(ref ba, ref pos, 8)).ToString() + "." + Convert.ToByte(Util.CalculateVal(ref ba, ref pos, 8)).ToString() + "." + Convert.ToByte(Util.CalculateVal(ref ba, ref pos, 8)).ToString() + "." + Convert.ToByte(Util.CalculateVal(ref ba, ref pos, 8)).ToString();
                RtCode = 0x00;
            }
        }
    }
}
