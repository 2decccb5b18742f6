/*
 * Serializes link settings into one request payload and reads back a one-byte status. The settings
 * are two identifiers, a 32-bit product number, and text for a product key, product password,
 * device IMEI, device password and MQTT server link. pack() walks the fields in a fixed order.
 * Each string is written as a 16-bit length followed by its ASCII bytes, or as a bare zero length
 * when the string is null or empty. The product number is written as a plain 32-bit field. Fields
 * carry no names on the wire, so only their position identifies them. ackUnpack() reads the status
 * that has been placed in cData.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 设置黑匣子链接。
    /// </summary>
    public class MsgAppSetSfFork : Message
    {
        /// <summary>
        /// Every string field starts null. pack() encodes null and empty alike as a zero length, so
        /// an unset field is sent as an empty value rather than left out.
        /// </summary>
        private string buildingId;
        private string forkId;
        /// <summary>
        /// Sent as a fixed 32-bit field with no length prefix, unlike the strings on either side of
        /// it.
        /// </summary>
        private uint productId;
        private string productKey;
        private string productPwd;
        private string deviceImei;
        private string devicePwd;
        private string mqttServerLink;
        /// <summary>
        /// 建筑物ID。
        /// </summary>
        public string BuildingId
        {
            get { return buildingId; }
            set { buildingId = value; }
        }
        /// <summary>
        /// 黑匣子ID。
        /// </summary>
        public string ForkId
        {
            get { return forkId; }
            set { forkId = value; }
        }
        /// <summary>
        /// 产品型号。
        /// </summary>
        public uint ProductId
        {
            get { return productId; }
            set { productId = value; }
        }
        /// <summary>
        /// 产品密钥。
        /// </summary>
        public string ProductKey
        {
            get { return productKey; }
            set { productKey = value; }
        }
        /// <summary>
        /// 产品密码。
        /// </summary>
        public string ProductPwd
        {
            get { return productPwd; }
            set { productPwd = value; }
        }
        /// <summary>
        /// 设备IMEI。
        /// </summary>
        public string DeviceImei
        {
            get { return deviceImei; }
            set { deviceImei = value; }
        }
        /// <summary>
        /// 设备密码。
        /// </summary>
        public string DevicePwd
        {
            get { return devicePwd; }
            set { devicePwd = value; }
        }
        /// <summary>
        /// MQTT服务器链接。
        /// </summary>
        public string MqttServerLink
        {
            get { return mqttServerLink; }
            set { mqttServerLink = value; }
        }
        /// <summary>
        /// 构造函数。
        /// </summary>
        public MsgAppSetSfFork() : base()
        {
            try
            {
                this.msgType = new MsgType();
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                this.msgType.msgId = 0x43;
                this.w = 0;
            }
            catch (Exception)
            {
            }
        }

        #region Methods
        /// <summary>
        ///  组包。
        /// </summary>
        public override void pack()
        {
            // This scratch buffer holds BUFFER_SIZE bytes' worth of bits. The whole payload,
            // including all seven strings, must fit in it, or a CopyTo past its end throws.
            bool[] bitValues = new bool[BUFFER_SIZE * 8];
            int bitOffset = 0;

            //建筑物ID
            if ((this.buildingId != null) && (this.buildingId != ""))
            {
                // The prefix is the character count, and Encoding.ASCII writes one byte per
                // character for ASCII text, so the prefix matches the bytes that follow. For
                // example, "B12" gives length 3 and then three bytes, five bytes in all.
                Util.ConvertIntToBitArray((uint)this.buildingId.Length, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;
                byte[] bData = System.Text.Encoding.ASCII.GetBytes(this.buildingId);
                Util.ConvertByteArrayToBitArray(bData).CopyTo(bitValues, bitOffset);
                bitOffset += bData.Length * 8;
            }
            else
            {
                // A null or empty ID still takes two bytes: a zero length with no data after it.
                // This keeps every later field in its expected position.
                Util.ConvertIntToBitArray(0, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;
            }

            //黑匣子ID
            if ((this.forkId != null) && (this.forkId != ""))
            {
                Util.ConvertIntToBitArray((uint)this.forkId.Length, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;
                byte[] bData = System.Text.Encoding.ASCII.GetBytes(this.forkId);
                Util.ConvertByteArrayToBitArray(bData).CopyTo(bitValues, bitOffset);
                bitOffset += bData.Length * 8;
            }
            else
            {
                Util.ConvertIntToBitArray(0, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;
            }

            //产品类型ID
            Util.ConvertIntToBitArray(this.productId, 32).CopyTo(bitValues, bitOffset);
            bitOffset += 32;

            //产品密钥
            if ((this.productKey != null) && (this.productKey != ""))
            {
                // The product key and every string after it use the same length-then-ASCII layout.
                // With all seven strings empty, the payload is 7 × 2 + 4 = 18 bytes.
                Util.ConvertIntToBitArray((uint)this.productKey.Length, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;
                byte[] bData = System.Text.Encoding.ASCII.GetBytes(this.productKey);
                Util.ConvertByteArrayToBitArray(bData).CopyTo(bitValues, bitOffset);
                bitOffset += bData.Length * 8;
            }
            else
            {
                Util.ConvertIntToBitArray(0, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;
            }

            //产品密码
            if ((this.productPwd != null) && (this.productPwd != ""))
            {
                Util.ConvertIntToBitArray((uint)this.productPwd.Length, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;
                byte[] bData = System.Text.Encoding.ASCII.GetBytes(this.productPwd);
                Util.ConvertByteArrayToBitArray(bData).CopyTo(bitValues, bitOffset);
                bitOffset += bData.Length * 8;
            }
            else
            {
                Util.ConvertIntToBitArray(0, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;
            }

            //设备IEMI
            if ((this.deviceImei != null) && (this.deviceImei != ""))
            {
                // Encoding.ASCII replaces characters outside ASCII with '?'. The IMEI, passwords
                // and link therefore arrive as entered only when they hold ASCII text.
                Util.ConvertIntToBitArray((uint)this.deviceImei.Length, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;
                byte[] bData = System.Text.Encoding.ASCII.GetBytes(this.deviceImei);
                Util.ConvertByteArrayToBitArray(bData).CopyTo(bitValues, bitOffset);
                bitOffset += bData.Length * 8;
            }
            else
            {
                Util.ConvertIntToBitArray(0, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;
            }

            //设备密码
            if ((this.devicePwd != null) && (this.devicePwd != ""))
            {
                Util.ConvertIntToBitArray((uint)this.devicePwd.Length, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;
                byte[] bData = System.Text.Encoding.ASCII.GetBytes(this.devicePwd);
                Util.ConvertByteArrayToBitArray(bData).CopyTo(bitValues, bitOffset);
                bitOffset += bData.Length * 8;
            }
            else
            {
                Util.ConvertIntToBitArray(0, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;
            }

            //MQTT服务器链接
            if ((this.mqttServerLink != null) && (this.mqttServerLink != ""))
            {
                // The server link is the last field. Its length must fit the 16-bit prefix and its
                // bytes must still fit in the buffer.
                Util.ConvertIntToBitArray((uint)this.mqttServerLink.Length, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;
                byte[] bData = System.Text.Encoding.ASCII.GetBytes(this.mqttServerLink);
                Util.ConvertByteArrayToBitArray(bData).CopyTo(bitValues, bitOffset);
                bitOffset += bData.Length * 8;
            }
            else
            {
                Util.ConvertIntToBitArray(0, 16).CopyTo(bitValues, bitOffset);
                bitOffset += 16;
            }

            // The buffer is cut to the bits actually written, so cData and w hold exactly the
            // payload. For example, w is 18 when every string is empty.
            bool[] bitUsed = new bool[bitOffset];
            Array.Copy(bitValues, 0, bitUsed, 0, bitOffset);
            this.cData = Util.ConvertBitArrayToByteArray(bitUsed);
            this.w = this.cData.Length;
        }

        /// <summary>
        ///  解析ACK包。
        /// </summary>
        public override void ackUnpack()
        {
            Dictionary<byte, string> rtCodeDictionary = new Dictionary<byte, string> 
            { 
                {0x00, "Success"}, 
                {0x01, "Param Error" } 
            };
            // Only a one-byte reply is read. Unknown codes set RtCode and leave RtMsg unchanged.
            if ((this.cData != null) && (this.cData.Length == 1))
            {
                this.RtCode = this.cData[0];
                if (rtCodeDictionary.ContainsKey(this.RtCode))
                {
                    this.RtMsg = rtCodeDictionary[this.RtCode];
                }
            }
        }

        #endregion
    }
}
