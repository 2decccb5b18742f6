/*
 * Builds the app command that gives the reader WiFi hotspot connection settings and reads its
 * one-byte reply. pack always writes the ESSID as a 16-bit byte count followed by its UTF-8 bytes.
 * It then appends the optional parts, each with a tag: 0x01 for the password, 0x02 for the auth
 * mode and 0x03 for the encryption. The constructor sets AuthType and EncryptionType to 0xFF, so
 * they are left out unless assigned. The password is left out when it is null or empty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DrataVel.Reader.Api.Utils;


namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
	/// 设置WIFI热点连接参数
	/// </summary>
	public class MsgAppSetWifiHotspot : Message
    {
        /// <summary>
        /// ESSID,最大32个字符，UTF-8编码
        /// </summary>
        private String essid;
        /// <summary>
        /// 密码,最大64个字符，ASCII编码
        /// </summary>
        private String password;
        /// <summary>
        /// 认证模式 255：不设置 0：开放 1：共享 2：WPA 4：WPA-PSK 6：WPA2 7：WPA2-PSK 其他保留
        /// </summary>
        private byte authType;
        /// <summary>
        /// 加密算法 255：不设置 0:NONE 1:AES 2:TKIP 3：AES-TKIP
        /// </summary>
        private byte encryptionType;


        /// <summary>
        /// ESSID
        /// </summary>
        public String Essid
        {
            get
            {
                return essid;
            }

            set
            {
                this.essid = value;
            }
        }

        /// <summary>
        /// 最大值64	，ASCII格式
        /// </summary>
        public String Password
        {
            get
            {
                return password;
            }

            set
            {
                this.password = value;
            }
        }

        /// <summary>
        /// 认证模式
        /// </summary>
        public byte AuthType
        {
            get
            {
                return authType;
            }

            set
            {
                this.authType = value;
            }
        }
        /// <summary>
        /// 加密算法
        /// </summary>
        public byte EncryptionType
        {
            get
            {
                return encryptionType;
            }

            set
            {
                this.encryptionType = value;
            }
        }
        public MsgAppSetWifiHotspot()
		{
			try
			{
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = (byte)eAppMid.SetWifiHotspot;
                // 0xFF is the "do not set" value listed in the field comments; pack checks for it
                // and drops both the tag and the value.
                authType = 0xFF;
                encryptionType = 0xFF;
                w = 0;
			}
			catch (Exception ex)
			{
                
			}
		}

        /// <summary>
        /// 打包
        /// </summary>
        public override void pack()
        {

            bool[] bAll = new bool[BUFFER_SIZE * 8];
            int iCurrent = 0;

            // Essid must be non-null, because Encoding.UTF8.GetBytes throws on null. The length
            // field counts UTF-8 bytes, not characters, so a non-ASCII ESSID takes more than one
            // byte per character.
            byte[] btmpEssid = Encoding.UTF8.GetBytes(essid);
            //ESSID内容长度
            Util.ConvertIntToBitArray((UInt32)btmpEssid.Length, 16).CopyTo(bAll, iCurrent);
            iCurrent += 16;
            //ESSID内容
            Util.ConvertByteArrayToBitArray(btmpEssid).CopyTo(bAll, iCurrent);
            iCurrent += btmpEssid.Length * 8;

            if (!string.IsNullOrEmpty(password))
            {
                Util.ConvertIntToBitArray(0x01, 8).CopyTo(bAll, iCurrent);
                iCurrent += 8;
                // ASCII encoding turns any character outside ASCII into '?', so such a password is
                // sent altered rather than rejected.
                byte[] btmp = Encoding.ASCII.GetBytes(password);
                Util.ConvertIntToBitArray((UInt32)btmp.Length, 16).CopyTo(bAll, iCurrent);
                iCurrent += 16;
                Util.ConvertByteArrayToBitArray(btmp).CopyTo(bAll, iCurrent);
                iCurrent += btmp.Length * 8;
            }
            if (authType != 0xFF)
            {
                Util.ConvertIntToBitArray(0x02, 8).CopyTo(bAll, iCurrent);
                iCurrent += 8;
                Util.ConvertIntToBitArray(authType, 8).CopyTo(bAll, iCurrent);
                iCurrent += 8;
            }
            if (encryptionType != 0xFF)
            {
                Util.ConvertIntToBitArray(0x03, 8).CopyTo(bAll, iCurrent);
                iCurrent += 8;
                Util.ConvertIntToBitArray(encryptionType, 8).CopyTo(bAll, iCurrent);
                iCurrent += 8;
            }

            // Example: ESSID "lab", password "12345678", AuthType 7 and EncryptionType 1 give 5 +
            // 11 + 2 + 2 = 20 bytes, so w becomes 20.
            bool[] dstbAll = new bool[iCurrent];
            Array.Copy(bAll, 0, dstbAll, 0, iCurrent);
            cData = Util.ConvertBitArrayToByteArray(dstbAll);
            w = cData.Length;
        }

      

      

        public override void ackUnpack()
        {
            Dictionary<byte, string> dicErrCode = new Dictionary<byte, string>()
            {
                {0x00,"操作成功"},
                {0x01,"参数无效"}
            };
            // Only a one-byte reply is decoded; an unknown code sets RtCode alone and leaves RtMsg
            // as it was.
            if (cData != null && cData.Length == 1)
            {
                RtCode = cData[0];
                if (dicErrCode.ContainsKey(RtCode))
                {
                    RtMsg = dicErrCode[RtCode];
                }
            }
        }

     
    }
}
