/*
 * Sends an EAS change command selected by an antenna mask, an optional EPC filter and an optional
 * hex access password, then maps the reader's one-byte status to a text message. The caller sets
 * the properties before pack, which lays out the fixed fields first and then the tagged optional
 * parameters in a set order. ackUnpack accepts only a single status byte and fills RtCode and
 * RtMsg from it.
 */
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections.Generic;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgBaseNXPChangeEAS : Message
    {
        private uint antennaEnable;
        private string hexPassword;
        private ParamEpcFilter filter;
        private byte changeEas;
        public UInt32 AntennaEnable
        {
            get
            {
                return antennaEnable;
            }

            set
            {
                antennaEnable = value;
            }
        }

        public string HexPassword
        {
            get
            {
                return hexPassword;
            }

            set
            {
                hexPassword = value;
            }
        }

        public ParamEpcFilter Filter
        {
            get
            {
                return filter;
            }

            set
            {
                filter = value;
            }
        }

        public byte ChangeEas
        {
            get
            {
                return changeEas;
            }

            set
            {
                changeEas = value;
            }
        }

        public MsgBaseNXPChangeEAS()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = (byte)eBaseMid.NXPChangeEAS;
                w = 0;
            }
            catch (Exception e)
            { }
        }

        public override void pack()
        {
            bool[] bits = new bool[8 * BUFFER_SIZE];
            int bitIndex = 0;

            // The fixed part is the 32-bit antenna mask followed by the 8-bit EAS value, giving 5
            // bytes whether or not any optional parameter follows.
            Util.ConvertIntToBitArray(antennaEnable, 32).CopyTo(bits, bitIndex);
            bitIndex += 32;

            Util.ConvertIntToBitArray(changeEas, 8).CopyTo(bits, bitIndex);
            bitIndex += 8;

            // The filter is written as tag byte 0x01, then a 16-bit byte count, then the filter's
            // own bytes. With no filter, neither the tag nor the count is written.
            if (filter != null)
            {
                Util.ConvertIntToBitArray(0x01, 8).CopyTo(bits, bitIndex);
                bitIndex += 8;
                byte[] buffer = filter.toBytes();
                Util.ConvertIntToBitArray((UInt32)buffer.Length, 16).CopyTo(bits, bitIndex);
                bitIndex += 16;
                Util.ConvertByteArrayToBitArray(buffer).CopyTo(bits, bitIndex);
                bitIndex += buffer.Length * 8;
            }

            // The password is written as tag byte 0x02 followed directly by the bytes decoded from
            // the hex string, with no length field, and it always comes after the filter. Example:
            // an 8-byte filter and the password "12345678" (4 bytes) give 5 + (1 + 2 + 8) + (1 +
            // 4) = 21 bytes.
            if (!string.IsNullOrEmpty(hexPassword))
            {
                Util.ConvertIntToBitArray(0x02, 8).CopyTo(bits, bitIndex);
                bitIndex += 8;
                byte[] buffer = Util.ConvertHexStringToByteArray(hexPassword);
                Util.ConvertByteArrayToBitArray(buffer).CopyTo(bits, bitIndex);
                bitIndex += buffer.Length * 8;
            }
            bool[] newBits = new bool[bitIndex];
            Array.Copy(bits, 0, newBits, 0, bitIndex);

            cData = Util.ConvertBitArrayToByteArray(newBits);
            w = cData.Length;

        }
        public override void ackUnpack()
        {
            // The table is rebuilt on each call and covers status codes 0x00 through 0x0b.
            Dictionary<byte, string> dcErrorCode = new Dictionary<byte, string>()
            {
                {0x00,"成功"},                             //sucessful work
                {0x01,"通知标签EAS异常"},                  //Advise tag EAS unusual                        
			    {0x02,"访问密码错误"},                     //Accessing password is wrong                  
			    {0x03,"电压不足"},                         //Under-voltage
			    {0x04,"标签不响应"},                       //Tag does not respond
			    {0x05,"标签不支持"},                       //Tag does not support
			    {0x06,"通信错误"},                         //Communication error
			    {0x07,"参数错误"},                         //parameter error
			    {0x08,"天线不存在"},                       //antenna does not exist
			    {0x09,"天线未连接"},                       //antenna is not connected
			    {0x0a,"找不到标签"},                       //can not find the label
			    {0x0b,"内存溢出"}                          //memory overflow
            };
            // A reply of any length other than one byte leaves RtCode and RtMsg unchanged. A
            // status byte outside the table still sets RtCode but leaves RtMsg as it was.
            if (cData != null && cData.Length == 1)
            {
                RtCode = cData[0];
                if (dcErrorCode.ContainsKey(RtCode))
                {
                    this.RtMsg = dcErrorCode[RtCode];
                }
            }
        }
    }
}
