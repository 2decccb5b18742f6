using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
	/// 设置WIFI IP参数
	/// </summary>
	public class MsgAppSetWifiIp : Message
    {
        /// <summary>
        /// 是否自动获取IP 0：不使用 1：使用
        /// </summary>
        private byte autoIp;
        private String iP;
        private String mask;
        private String gateway;
        private String dns1;
        private String dns2;
        /// <summary>
        /// 网络ID，默认0xFFFFFFFF（不设置）
        /// </summary>
        private UInt32 networkId;


        /// <summary>
        /// 是否自动获取IP
        /// </summary>
        public byte AutoIp
        {
            get
            {
                return autoIp;
            }

            set
            {
                this.autoIp = value;
            }
        }

        public String IP
        {
            get
            {
                return iP;
            }

            set
            {
                this.iP = value;
            }
        }

        public String Mask
        {
            get
            {
                return mask;
            }

            set
            {
                this.mask = value;
            }
        }

        public String Gateway
        {
            get
            {
                return gateway;
            }

            set
            {
                this.gateway = value;
            }
        }
        public String Dns1
        {
            get
            {
                return dns1;
            }

            set
            {
                this.dns1 = value;
            }
        }
        public String Dns2
        {
            get
            {
                return dns2;
            }

            set
            {
                this.dns2 = value;
            }
        }

        /// <summary>
        /// 网络ID，默认0xFFFFFFFF（不设置）
        /// </summary>
        public UInt32 NetworkId
        {
            get
            {
                return networkId;
            }

            set
            {
                this.networkId = value;
            }
        }

        public MsgAppSetWifiIp()
		{
			try
			{
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = (byte)eAppMid.SetWifiIp;
                // These defaults keep Split and byte.Parse working in pack if AutoIp is 1 but some
                // address was never assigned; such an address is sent as four zero bytes.
                iP = "0.0.0.0";
                mask = "0.0.0.0";
                gateway = "0.0.0.0";
                dns1 = "0.0.0.0";
                dns2 = "0.0.0.0";
                networkId = 0xFFFFFFFF;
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

            //1
            Util.ConvertIntToBitArray(autoIp, 8).CopyTo(bAll, iCurrent);
            iCurrent += 8;
            // The address block depends on AutoIp being exactly 1. Any other value, including 0,
            // sends only the AutoIp byte plus the optional network id.
            if (1 == autoIp)
            {
                //1
                Util.ConvertIntToBitArray(0x01, 8).CopyTo(bAll, iCurrent);
                iCurrent += 8;
                string[] strIpArray;
                // Each address adds one byte per dot-separated part. A null address, a non-numeric
                // part or a part above 255 makes pack throw before cData is replaced. Nothing
                // checks the part count, so a count other than four changes the body length.
                strIpArray = iP.Split('.');
                foreach (string s in strIpArray)
                {
                    Util.ConvertIntToBitArray(byte.Parse(s), 8).CopyTo(bAll, iCurrent);
                    iCurrent += 8;
                }

                //2
                Util.ConvertIntToBitArray(0x02, 8).CopyTo(bAll, iCurrent);
                iCurrent += 8;
                string[] strMaskArray;
                strMaskArray = mask.Split('.');
                foreach (string s in strMaskArray)
                {
                    Util.ConvertIntToBitArray(byte.Parse(s), 8).CopyTo(bAll, iCurrent);
                    iCurrent += 8;
                }

                //3
                Util.ConvertIntToBitArray(0x03, 8).CopyTo(bAll, iCurrent);
                iCurrent += 8;
                string[] strGwArray;
                strGwArray = gateway.Split('.');
                foreach (string s in strGwArray)
                {
                    Util.ConvertIntToBitArray(byte.Parse(s), 8).CopyTo(bAll, iCurrent);
                    iCurrent += 8;
                }

                //4
                Util.ConvertIntToBitArray(0x04, 8).CopyTo(bAll, iCurrent);
                iCurrent += 8;
                string[] strDns1Array;
                strDns1Array = dns1.Split('.');
                foreach (string s in strDns1Array)
                {
                    Util.ConvertIntToBitArray(byte.Parse(s), 8).CopyTo(bAll, iCurrent);
                    iCurrent += 8;
                }

                //5
                Util.ConvertIntToBitArray(0x05, 8).CopyTo(bAll, iCurrent);
                iCurrent += 8;
                string[] strDns2Array;
                strDns2Array = dns2.Split('.');
                foreach (string s in strDns2Array)
                {
                    Util.ConvertIntToBitArray(byte.Parse(s), 8).CopyTo(bAll, iCurrent);
                    iCurrent += 8;
                }
            }


            // 0xFFFFFFFF is the unset value from the constructor, so that network id can never be
            // sent.
            if (0xFFFFFFFF != networkId)
            {
                //6
                Util.ConvertIntToBitArray(0x06, 8).CopyTo(bAll, iCurrent);
                iCurrent += 8;
                Util.ConvertIntToBitArray(networkId, 32).CopyTo(bAll, iCurrent);
                iCurrent += 32;
            }
            // Example: AutoIp = 1 with NetworkId unset gives 1 + 5 × (1 + 4) = 26 bytes. AutoIp =
            // 0 with NetworkId = 3 gives 1 + 1 + 4 = 6 bytes. w takes that length.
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
                {0x01 , "参数错误"}
            };
            // Only one-byte replies are decoded; codes outside the table set RtCode without RtMsg.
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
