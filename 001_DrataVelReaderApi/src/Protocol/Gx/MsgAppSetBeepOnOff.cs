/*
 * Builds the request that switches the beeper setting on or off. The constructor stamps the
 * message type, pack turns the one-byte OnOff value into cData, and ackUnpack reads the reader's
 * one-byte reply into RtCode and RtMsg. Set OnOff before calling pack, because pack reads the
 * field as it stands at that moment.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;
using OpuluRHZetqXTdyf1L;
using System.Runtime.CompilerServices;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppSetBeepOnOff : Message
    {
        private byte onOff;

        /**
         * @return the onOff
         */
        public byte OnOff
        {
            get { return this.onOff; }
            set { this.onOff = value; }
        }
        
        /**
         * 构造方法
         */
        public MsgAppSetBeepOnOff()
        {
            try
        {
            msgType=new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
		    msgType.msgId = 30;
		    w = 0;
            }
            catch (Exception e)
            {
            }
        }
	
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void pack()
        {
            // The scratch buffer is sized for the largest message, and cnt counts the bits
            // actually used, so only the first 8 bits survive the trim below. For OnOff = 1, cData
            // becomes a single byte and w becomes 1.
            bool[] bits = new bool[Message.BUFFER_SIZE * 8];
            int cnt = 0;
             // 1个字节的开关状态
		    Util.ConvertIntToBitArray(onOff, 8).CopyTo(bits, cnt);
		    cnt += 8;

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
            Dictionary<byte,String> codeList = new Dictionary<byte,String>();
		    codeList.Add(0,GCNd25CPRdC0yfPAAr.u5c3j55MfL(3110));
		    codeList.Add(1,GCNd25CPRdC0yfPAAr.u5c3j55MfL(3334));
		
		    // Only a reply of exactly one byte is read, and any other length leaves RtCode and
		    // RtMsg as they were. A code other than 0 or 1 sets RtCode but leaves RtMsg unchanged.
		    if (cData!=null && cData.Length == 1){
			    RtCode = cData[0];
			    if(codeList.ContainsKey(RtCode)){
				    RtMsg = codeList[RtCode];
			    }
		    }
        }

        
    }
}
