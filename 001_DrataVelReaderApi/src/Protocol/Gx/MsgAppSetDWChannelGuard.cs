/*
 * Packs a channel-guard configuration into one request payload and reads back the status reply.
 * The eight properties only hold values. pack reads them in a fixed order and writes each one
 * either as a fixed-width number or as a length-prefixed ASCII string, so the order of steps in
 * pack is the payload layout. ackUnpack runs once the reply is in cData and maps its single status
 * byte to RtCode and RtMsg.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DrataVel.Reader.Api.Utils;
using OpuluRHZetqXTdyf1L;
using System.Runtime.CompilerServices;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppSetDWChannelGuard : Message
    {
        private byte onOff;
        private ushort cycle;
        private ushort timeout;
        private String lsUrl;
        private byte inGpiIndex;
        private byte outGpiIndex;
        private ushort inOutTimeout;
        private String channelNo;
	
        /**
        * @return the onOff
        */
        public byte OnOff
        {
            get { return this.onOff; }
            set { this.onOff = value; }
        }

        /**
         * @return the cycle
         */
        public ushort Cycle
        {
            get { return this.cycle; }
            set { this.cycle = value; }
        }
        /**
         * @return the timeout
         */
        public ushort Timeout
        {
            get { return this.timeout; }
            set { this.timeout = value; }
        }
        /**
         * @return the lsUrl
         */
        public String LsUrl
        {
            get { return this.lsUrl; }
            set { this.lsUrl = value; }
        }
        /**
         * @return the inGpiIndex
         */
        public byte InGpiIndex
        {
            get { return this.inGpiIndex; }
            set { this.inGpiIndex = value; }
        }
        /**
         * @return the outGpiIndex
         */
        public byte OutGpiIndex
        {
            get { return this.outGpiIndex; }
            set { this.outGpiIndex = value; }
        }
        /**
         * @return the inOutTimeout
         */
        public ushort InOutTimeout
        {
            get { return this.inOutTimeout; }
            set { this.inOutTimeout = value; }
        }
        /**
         * @return the channelNo
         */
        public String ChannelNo
        {
            get { return this.channelNo; }
            set { this.channelNo = value; }
        }

        /// <summary>
        /// Stamps the application message category and id 69. w starts at 0 and is set only when
        /// pack runs.
        /// </summary>
        public MsgAppSetDWChannelGuard()
        {
            try
        {
            msgType=new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
		    msgType.msgId = 69;
		    w = 0;
            }
            catch (Exception e)
            {
            }
        }
	
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void pack()
        {
            // The layout written below, in bytes, is: onOff 1, cycle 2, timeout 2, URL length 2,
            // URL, in index 1, out index 1, inOutTimeout 2, channel length 2, channel. With LsUrl
            // "abc" and ChannelNo "7" that is 1+2+2+2+3+1+1+2+2+1 = 17 bytes. The whole payload
            // must fit in BUFFER_SIZE bytes, or CopyTo throws.
            bool[] bits = new bool[Message.BUFFER_SIZE * 8];
		    int cnt = 0;
		
		    // 一个字节的开关状态
		    Util.ConvertIntToBitArray(onOff, 8).CopyTo(bits, cnt);
		    cnt += 8;
		
		    // 两个字节的dw cycle
		    Util.ConvertIntToBitArray(cycle, 16).CopyTo(bits, cnt);
		    cnt += 16;
		
		    // 两个字节的dw寿命时间
		    Util.ConvertIntToBitArray(timeout, 16).CopyTo(bits, cnt);
		    cnt += 16;
		

		    // 两个字节的ls url长度
		    Util.ConvertIntToBitArray((uint)lsUrl.Length, 16).CopyTo(bits, cnt);
		    cnt += 16;
		
		    byte[] lsUrldata = Encoding.ASCII.GetBytes(lsUrl);
		    Util.ConvertByteArrayToBitArray( lsUrldata).CopyTo(bits, cnt);
		    cnt += lsUrldata.Length * 8;
		
		    // 一个字节的in gpi index
		    Util.ConvertIntToBitArray(inGpiIndex, 8).CopyTo(bits, cnt);
		    cnt += 8;
		
		    // 一个字节的out gpi index
		    Util.ConvertIntToBitArray(outGpiIndex, 8).CopyTo(bits, cnt);
		    cnt += 8;
		
		    // 两个字节的in out timeout
		    Util.ConvertIntToBitArray(inOutTimeout, 16).CopyTo(bits, cnt);
		    cnt += 16;
		
		    // 两个字节的channel No长度
		    Util.ConvertIntToBitArray((uint)channelNo.Length, 16).CopyTo(bits, cnt);
		    cnt += 16;
		
		    byte[] channelNoData = Encoding.ASCII.GetBytes(ChannelNo);
		    Util.ConvertByteArrayToBitArray( channelNoData).CopyTo(bits, cnt);
		    cnt += channelNoData.Length * 8;
		
		    // 去掉多余的bits
		    bool[] newBits = new bool[cnt];
		    Array.Copy(bits, 0, newBits, 0, cnt);
		
		    // 转成Byte数组
		    cData = Util.ConvertBitArrayToByteArray(newBits);
		    // The bit count is always a multiple of 8 here, so the packed byte count is cnt / 8
		    // and w records it.
		    w = cData.Length;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ackUnpack()
        {
            Dictionary<byte, String> codeList = new Dictionary<byte, String>();
            codeList.Add(0, GCNd25CPRdC0yfPAAr.u5c3j55MfL(3110));
            codeList.Add(1, GCNd25CPRdC0yfPAAr.u5c3j55MfL(3474));
		
		    // As with the other replies, only a single status byte is read. Codes 0 and 1 get a
		    // message, and any other code sets only RtCode.
		    if (cData!=null && cData.Length == 1){
			    RtCode = cData[0];
			    if(codeList.ContainsKey(RtCode)){
				    RtMsg = codeList[RtCode];
			    }
		    }
        }

        
    }
}
