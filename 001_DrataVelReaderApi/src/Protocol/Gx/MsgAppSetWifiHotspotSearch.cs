/*
 * Builds the app command that asks the reader to search for WiFi hotspots and reads its one-byte
 * reply. The request has no body, so pack writes nothing and leaves cData as it is. Only ackUnpack
 * does work, mapping a single reply byte to RtCode and RtMsg.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
	/// 设置WIFI热点搜索
	/// </summary>
	public class MsgAppSetWifiHotspotSearch : Message
    {


        /// <summary>
        /// An app command, msgId 0x31. The request carries no body, so w stays 0.
        /// </summary>
        public MsgAppSetWifiHotspotSearch()
        {
            try
            {
            msgType = new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
            msgType.msgId = (byte)eAppMid.SetWifiHotspotSearch;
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

        }

      
        public override void ackUnpack()
        {
            Dictionary<byte, string> dicErrCode = new Dictionary<byte, string>()
            {
                {0x00,"操作成功"},
                {0x01,"参数无效"}
            };
            // A reply of any other length is ignored, leaving RtCode and RtMsg unchanged.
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
