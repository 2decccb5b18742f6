/*
 * Builds the EAS configuration request: switch, area, match start, match data and mask, then
 * optional match and unmatch actions. Match data and mask can be given either as hex text through
 * SMatchData/SMatchMask, whose setters convert the text to the byte arrays, or as bytes directly;
 * pack reads only the byte arrays. Actions come from ParamEasAction.toBytes and are written as
 * tagged, length-prefixed blocks. ackUnpack reads the one-byte status reply into RtCode and RtMsg.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;
using System.Text.RegularExpressions;
using OpuluRHZetqXTdyf1L;
using System.Runtime.CompilerServices;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppSetEas : Message
    {
        private byte onOff;
        private byte area;
        private ushort matchStart;
        /// <summary>
        /// The string and byte forms of match data and mask are two views of the same value, and
        /// only the byte arrays are packed.
        /// </summary>
        private String sMatchData = null;
        private byte [] bMatchData = null;
        private String sMatchMask = null;
        private byte [] bMatchMask = null;
        private ParamEasAction matchAction = null;
        private ParamEasAction unMatchAction = null;
	
        /**
        * @return the onOff
        */
        public byte OnOff
        {
            get { return this.onOff; }
            set { this.onOff = value; }
        }

        /**
         * @return the area
         */
        public byte Area
        {
            get { return this.area; }
            set { this.area = value; }
        }

        /**
        * @return the matchStart
        */
        public ushort MatchStart
        {
            get { return this.matchStart; }
            set { this.matchStart = value; }
        }

        /**
         * @return the sMatchData
         */
        public String SMatchData
        {
            get { return this.sMatchData; }
            set {
                this.sMatchData = value;
                // Only non-empty text is converted; null or "" leaves BMatchData as it was.
                if(!string.IsNullOrEmpty(sMatchData)) {
                    bMatchData = Util.ConvertHexStringToByteArray(sMatchData);
                }
            }
        }

        /**
         * @return the bMatchData
         */
        public byte [] BMatchData
        {
            get { return this.bMatchData; }
            set { this.bMatchData = value; }
        }
        /**
         * @return the sMatchMask
         */
        public String SMatchMask
        {
            get { return this.sMatchMask; }
            set {
                this.sMatchMask = value;
                if (!string.IsNullOrEmpty(sMatchMask))
                {
                    // The mask follows the same rule as the match data: only non-empty text
                    // replaces BMatchMask.
                    bMatchMask = Util.ConvertHexStringToByteArray(sMatchMask);
                }
            }
        }
        /**
         * @return the bMatchMask
         */
        public byte [] BMatchMask
        {
            get { return this.bMatchMask; }
            set { this.bMatchMask = value; }
        }

        /**
         * @return the matchAction
         */
        public ParamEasAction MatchAction
        {
            get { return this.matchAction; }
            set { this.matchAction = value; }
        }
        /**
         * @return the unMatchAction
         */
        public ParamEasAction UnMatchAction
        {
            get { return this.unMatchAction; }
            set { this.unMatchAction = value; }
        }

        /**
         * 构造方法
         */
        public MsgAppSetEas()
        {
            try
        {
            msgType=new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
		    msgType.msgId = 63;
		    w = 0;
            }
            catch (Exception e)
            {
            }
        }
	
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void pack()
        {
            // The fixed head is 4 bytes: onOff, area and the 2-byte matchStart.
            bool[] bits = new bool[Message.BUFFER_SIZE * 8];
		    int cnt = 0;
		
		    // 一个字节的开关状态
		    Util.ConvertIntToBitArray(onOff, 8).CopyTo(bits, cnt);
		    cnt += 8;
		
		    // 一个字节的area状态
		    Util.ConvertIntToBitArray(area, 8).CopyTo(bits, cnt);
		    cnt += 8;
		
		    // 两个字节的match start
		    Util.ConvertIntToBitArray(matchStart, 16).CopyTo(bits, cnt);
		    cnt += 16;
		
		    // Match data is always written as a 2-byte length followed by the bytes. A null or
		    // empty array still writes a zero length, so the mask field that follows keeps a known
		    // offset.
		    if ((bMatchData != null) && (bMatchData.Length > 0))
		    {
			    Util.ConvertIntToBitArray((uint)bMatchData.Length, 16).CopyTo(bits, cnt);
			    cnt += 16;
			
			    Util.ConvertByteArrayToBitArray( bMatchData).CopyTo(bits, cnt);
			    cnt += 8 * bMatchData.Length;
		    }
		    else
		    {
			    Util.ConvertIntToBitArray(0, 16).CopyTo(bits, cnt);
			    cnt += 16;
		    }
		
		    // The mask uses the same length-prefixed form, with a zero length when it is absent or
		    // empty.
		    if ((bMatchMask != null) && (bMatchMask.Length > 0))
		    {
			    Util.ConvertIntToBitArray((uint)bMatchMask.Length, 16).CopyTo(bits, cnt);
			    cnt += 16;
			
			    Util.ConvertByteArrayToBitArray( bMatchMask).CopyTo(bits, cnt);
			    cnt += 8 * bMatchMask.Length;
		    }
		    else
		    {
			    Util.ConvertIntToBitArray(0, 16).CopyTo(bits, cnt);
			    cnt += 16;
		    }
		
		    // Match Action
		    if(matchAction != null)
		    {
			    byte [] btLightSet = matchAction.toBytes();
			    if((btLightSet != null) && (btLightSet.Length > 0))
			    {
                    Util.ConvertIntToBitArray(1, 8).CopyTo(bits, cnt);
				    cnt += 8;
				    Util.ConvertIntToBitArray((uint)btLightSet.Length, 16).CopyTo(bits, cnt);
				    cnt += 16;
				
				    Util.ConvertByteArrayToBitArray( btLightSet).CopyTo(bits, cnt);
				    cnt += 8 * btLightSet.Length;
			    }
			    else
			    {
                    Util.ConvertIntToBitArray(1, 8).CopyTo(bits, cnt);
				    cnt += 8;
				    Util.ConvertIntToBitArray(0, 16).CopyTo(bits, cnt);
				    cnt += 16;
			    }
		    }
		
		    // UnMatch Action
		    if(unMatchAction != null)
		    {
			    byte [] btLightSet = unMatchAction.toBytes();
			    if((btLightSet != null) && (btLightSet.Length > 0))
			    {
                    Util.ConvertIntToBitArray(2, 8).CopyTo(bits, cnt);
				    cnt += 8;
				    Util.ConvertIntToBitArray((uint)btLightSet.Length, 16).CopyTo(bits, cnt);
				    cnt += 16;
				
				    Util.ConvertByteArrayToBitArray( btLightSet).CopyTo(bits, cnt);
				    cnt += 8 * btLightSet.Length;
			    }
			    else
			    {
                    Util.ConvertIntToBitArray(2, 8).CopyTo(bits, cnt);
				    cnt += 8;
				    Util.ConvertIntToBitArray(0, 16).CopyTo(bits, cnt);
				    cnt += 16;
			    }
		    }
		
		    // 去掉多余的bits
		    bool[] newBits = new bool[cnt];
		    Array.Copy(bits, 0, newBits, 0, cnt);
		
		    // 转成Byte数组
		    cData = Util.ConvertBitArrayToByteArray(newBits);
		    w = cData.Length;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ackUnpack()
        {
            Dictionary<byte, String> codeList = new Dictionary<byte, String>();
            codeList.Add(0, GCNd25CPRdC0yfPAAr.u5c3j55MfL(3110));
            codeList.Add(1, GCNd25CPRdC0yfPAAr.u5c3j55MfL(3764));
		
		    // Only a one-byte reply is read. Codes 0 and 1 map to a message, and any other code
		    // sets RtCode alone.
		    if (cData!=null && cData.Length == 1){
			    RtCode = cData[0];
			    if(codeList.ContainsKey(RtCode)){
				    RtMsg = codeList[RtCode];
			    }
		    }
        }

        
    }
}
