/*
 * Builds the app command that sets the reader's Wiegand output and reads its one-byte reply. The
 * constructor marks both 16-bit timing values as unset with 0xFFFF. pack always writes the switch,
 * format and content bytes. It then adds tag 0x01 with PulseWidth and tag 0x02 with SymbolPeriod
 * only when each value differs from that sentinel. ackUnpack maps the reply code to a message.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

/// <summary>
/// 类型公告----设置韦根输出参数
/// </summary>
namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppSetWiegand : Message
    {
      
        private byte wiganSwitch;
        private byte wiganFormat;
        private byte wiganContent;
        private UInt16 pulseWidth;
        private UInt16 symbolPeriod;

        /// <summary>
        /// 韦根输出开关 0：关闭 1：开启
        /// </summary>
        public byte WiganSwitch
        {
            get
            {
                return wiganSwitch;
            }

            set
            {
                this.wiganSwitch = value;
            }
        }

        /// <summary>
        /// 韦根输出格式 0：韦根26 1：韦根34
        /// </summary>
        public byte WiganFormat
        {
            get
            {
                return wiganFormat;
            }

            set
            {
                this.wiganFormat = value;
            }
        }

        /// <summary>
        /// 韦根输出内容 0:EPC 1:TID
        /// </summary>
		public byte WiganContent
        {
            get
            {
                return wiganContent;
            }

            set
            {
                this.wiganContent = value;
            }
        }
        /// <summary>
        /// 韦根波特率，单位us
        /// 所设置值须被10整除
        /// </summary>
		public UInt16 PulseWidth
        {
            get
            {
                return pulseWidth;
            }

            set
            {
                this.pulseWidth = value;
            }
        }

        /// <summary>
        ///  韦根输出波宽，单位us
        ///  设置值须被10整除
        /// </summary>

        public UInt16 SymbolPeriod
        {
            get
            {
                return symbolPeriod;
            }

            set
            {
                this.symbolPeriod = value;
            }
        }

        public MsgAppSetWiegand()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = (byte)eAppMid.SetWiegand;
                // 0xFFFF means "not set" for both timing fields, so pack leaves them out until a
                // caller assigns another value. The value 65535 itself can therefore never be
                // sent.
                pulseWidth = 0xFFFF;
                symbolPeriod = 0xFFFF;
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

  
            // The three fixed bytes go out untagged, in this order: switch, format, content.
            Util.ConvertIntToBitArray(wiganSwitch, 8).CopyTo(bAll, iCurrent);
            iCurrent += 8;
            //2
            Util.ConvertIntToBitArray(wiganFormat, 8).CopyTo(bAll, iCurrent);
            iCurrent += 8;
            //3
            Util.ConvertIntToBitArray(wiganContent, 8).CopyTo(bAll, iCurrent);
            iCurrent += 8;
            //4
            if (pulseWidth != 0xFFFF)
            {
                Util.ConvertIntToBitArray(0x01, 8).CopyTo(bAll, iCurrent);
                iCurrent += 8;
                Util.ConvertIntToBitArray(pulseWidth, 16).CopyTo(bAll, iCurrent);
                iCurrent += 16;
            }
            //5
            if (symbolPeriod != 0xFFFF)
            {
                Util.ConvertIntToBitArray(0x02, 8).CopyTo(bAll, iCurrent);
                iCurrent += 8;
                Util.ConvertIntToBitArray(symbolPeriod, 16).CopyTo(bAll, iCurrent);
                iCurrent += 16;
            }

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
                {0x02,"脉宽设置错误"}
            };
            // Only a one-byte reply is decoded. Code 0x02 reports a pulse width the reader
            // rejected, and codes outside the table set RtCode without RtMsg.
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
