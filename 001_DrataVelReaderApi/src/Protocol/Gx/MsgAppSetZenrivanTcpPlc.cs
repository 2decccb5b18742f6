/*
 * Builds a request that turns a TCP PLC mode on or off and can also set a read timeout. The value
 * ushort.MaxValue in readTimeout means "not set". In that case pack sends only the switch byte;
 * otherwise it adds a flag byte of 1 and the 2-byte timeout. ackUnpack reads the one-byte status
 * reply.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;
using OpuluRHZetqXTdyf1L;
using System.Runtime.CompilerServices;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppSetZenrivanTcpPlc : Message
    {
        private byte onOff;
        /// <summary>
        /// The field defaults to the "not set" marker, so 65535 itself can never be sent as a
        /// timeout.
        /// </summary>
        private ushort readTimeout = ushort.MaxValue;
	
        /**
        * @return the onOff
        */
        public byte OnOff
        {
            get { return this.onOff; }
            set { this.onOff = value; }
        }

        /**
         * @return the readTimeout
         */
        public ushort ReadTimeout
        {
            get { return this.readTimeout; }
            set { this.readTimeout = value; }
        }

        public MsgAppSetZenrivanTcpPlc()
        {
            try
        {
            msgType=new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
		    msgType.msgId = 71;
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
		
		    // 一个字节的开关状态
		    Util.ConvertIntToBitArray(onOff, 8).CopyTo(bits, cnt);
		    cnt += 8;
		    // 一个字节的读超时时间是否设置
		    // 两个字节 读超时时间
		    if(ReadTimeout != ushort.MaxValue)
		    {
			    Util.ConvertIntToBitArray(1, 8).CopyTo(bits, cnt);
			    cnt += 8;
			
			    Util.ConvertIntToBitArray(readTimeout, 16).CopyTo(bits, cnt);
			    cnt += 16;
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
            codeList.Add(1, GCNd25CPRdC0yfPAAr.u5c3j55MfL(3474));
		
		    // A single reply byte becomes RtCode, and only codes 0 and 1 also set RtMsg.
		    if (cData!=null && cData.Length == 1){
			    RtCode = cData[0];
			    if(codeList.ContainsKey(RtCode)){
				    RtMsg = codeList[RtCode];
			    }
		    }
        }

        
    }
}
