/*
 * Builds the app command that switches the reader's WiFi on or off and reads its reply. pack
 * writes the single OnOff byte as the whole body, so w becomes 1. ackUnpack maps a one-byte reply
 * to RtCode and RtMsg.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
	/// 设置WIFI关闭开关
	/// </summary>
	public class MsgAppSetWifiOnOff : Message
    {
        /// <summary>
        /// WIFI开关 1开 0关
        /// </summary>
        private byte onOff;


        /// <summary>
        /// WIFI开关
        /// </summary>
        public byte OnOff
        {
            get
            {
                return onOff;
            }

            set
            {
                this.onOff = value;
            }
        }
        /// <summary>
        /// An app command, msgId 0x37.
        /// </summary>
        public MsgAppSetWifiOnOff()
		{
			try
			{
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = (byte)eAppMid.SetWifiOnOff;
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

            //WIFI开关
            Util.ConvertIntToBitArray(onOff, 8).CopyTo(bAll, iCurrent);
            iCurrent += 8;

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
                {0x01,"参数无效"},
            };
            // A reply of any other length leaves RtCode and RtMsg unchanged; an unknown code sets
            // RtCode alone.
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
