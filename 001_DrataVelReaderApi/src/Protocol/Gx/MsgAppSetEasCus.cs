/*
 * Builds the custom EAS request: a switch byte, a match count byte, the raw custom action bytes,
 * then one tagged, length-prefixed block for each entry of LsCusMatch. ParamEasCusAction and
 * ParamEasCusMatch supply their own bytes through toBytes, and pack only concatenates them in that
 * order. ackUnpack maps the one-byte reply to RtCode and RtMsg.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;
using OpuluRHZetqXTdyf1L;
using System.Runtime.CompilerServices;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppSetEasCus : Message
    {
        private byte onOff;
        private byte matchCount;
        private ParamEasCusAction cusAction;
        private List<ParamEasCusMatch> lsCusMatch;
	
        /**
         * @return the onOff
         */
        public byte OnOff
        {
            get { return this.onOff; }
            set { this.onOff = value; }
        }
	
        /**
         * @return the matchCount
         */
        public byte MatchCount
        {
            get { return this.matchCount; }
            set { this.matchCount = value; }
        }
	
        /**
         * @return the cusAction
         */
        public ParamEasCusAction CusAction
        {
            get { return this.cusAction; }
            set { this.cusAction = value; }
        }
	
        /**
         * @return the lsCusMatch
         */
        public List<ParamEasCusMatch> LsCusMatch
        {
            get { return this.lsCusMatch; }
            set { this.lsCusMatch = value; }
        }

        /**
        * 构造方法
        */
        public MsgAppSetEasCus()
        {
            try
        {
            msgType=new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
		    msgType.msgId = 65;
		    w = 0;
            }
            catch (Exception e)
            {
            }
        }
	
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void pack()
        {
            bool[] bits = new bool[Message.BUFFER_SIZE * 8];
		    int cnt = 0;
		
		    // 一个字节开关状态
		    Util.ConvertIntToBitArray(onOff, 8).CopyTo(bits, cnt);
		    cnt += 8;
		
		    // 一个字节match数量
		    Util.ConvertIntToBitArray(matchCount, 8).CopyTo(bits, cnt);
		    cnt += 8;
		
		    // Custom Action
		    if(cusAction != null)
		    {
			    // The action bytes go in with no tag or length prefix. A null action, or an empty
			    // toBytes result, writes nothing here.
			    byte [] data = cusAction.toBytes();
			    if((data != null) && (data.Length > 0))
			    {  
				    Util.ConvertByteArrayToBitArray( data).CopyTo(bits, cnt);
				    cnt += 8 * data.Length;
			    }
		    }
		
		    // custom match的数据为tlv格式
		    if((lsCusMatch != null) && (lsCusMatch.Count > 0))
		    {
			    // Tags count from 1 in list order, and an entry with empty bytes still takes its
			    // tag with length 0, so the tags stay consecutive. For example, entries of 4 and 0
			    // bytes after a 5-byte action give 2+5+(1+2+4)+(1+2) = 17 bytes.
			    int index = 1;
			    foreach(ParamEasCusMatch cusMatch in lsCusMatch)
			    {
				    byte [] btLightSet = cusMatch.toBytes();
				    if((btLightSet != null) && (btLightSet.Length > 0))
				    {
					    Util.ConvertIntToBitArray((uint)index, 8).CopyTo(bits, cnt);
					    cnt += 8;
					    Util.ConvertIntToBitArray((uint)btLightSet.Length, 16).CopyTo(bits, cnt);
					    cnt += 16;
					
					    Util.ConvertByteArrayToBitArray( btLightSet).CopyTo(bits, cnt);
					    cnt += 8 * btLightSet.Length;
				    }
				    else
				    {
					    Util.ConvertIntToBitArray((uint)index, 8).CopyTo(bits, cnt);
					    cnt += 8;
					    Util.ConvertIntToBitArray(0, 16).CopyTo(bits, cnt);
					    cnt += 16;
				    }
				
				    index ++;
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
		
		    // A reply of any length other than one byte leaves RtCode and RtMsg untouched.
		    if (cData!=null && cData.Length == 1){
			    RtCode = cData[0];
			    if(codeList.ContainsKey(RtCode)){
				    RtMsg = codeList[RtCode];
			    }
		    }
        }

        
    }
}
