/*
 * Builds request message 27 and reads back its one-byte result. The body names an antenna mask and
 * a range given by the area, start and length fields. pack writes four fixed fields: a 32-bit
 * antenna mask, an 8-bit area, a 16-bit start and a 16-bit length. Optional fields follow, each
 * tagged with a one-byte PID: filter 0x01, hex password 0x02, block 0x03 and keep-carrier 0x04. An
 * optional field is written only when it differs from its unset value: a null filter, a null or
 * empty password, block 0, or keep-carrier 255.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class MsgBaseEraseEpc: Message
    {
        /// <summary>
        /// Every field here is written at a fixed width, so AntennaEnable_ always takes the full 32
        /// bits even if few antenna bits are set.
        /// </summary>
        private uint AntennaEnable_;
        private byte Area_;
        private ushort Start_;
        private ushort Len_;
        private ParamEpcFilter Filter_;
        private string HexPassword_;
        private byte Block_;
        private byte KeepCarrier_;       

        public uint AntennaEnable 
        {
            get { return this.AntennaEnable_; }
            set { this.AntennaEnable_ = value; }
        } 
        public byte  Area
        {
            get { return this.Area_; }
            set { this.Area_ = value; }
        }
      
        public ushort  Start
        {
            get { return this.Start_; }
            set { this.Start_ = value; }
        }
        public ushort Len
        {
            get { return this.Len_; }
            set { this.Len_ = value; }
        }         
        public ParamEpcFilter Filter
        {
            get { return this.Filter_; }
            set { this.Filter_ = value; }
        }
        public string HexPassword { get { return this.HexPassword_; } set { this.HexPassword_ = value; } }
        public byte Block { get { return this.Block_; } set { this.Block_ = value; } }
        public byte KeepCarrier { get { return this.KeepCarrier_; } set { this.KeepCarrier_ = value; } }

        /// <summary>
        /// KeepCarrier starts at 255, the value pack treats as unset, so the 0x04 field is left out
        /// unless a caller assigns another value.
        /// </summary>
        public MsgBaseEraseEpc()
        {
            this.KeepCarrier_ = 255;
            try
            {
                this.msgType = new MsgType();
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                this.msgType.msgId = 27;
                w = 0;
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// The fixed part always takes 72 bits, or 9 bytes. Example: adding only a filter whose
        /// toBytes gives 5 bytes grows the body by 1 PID byte, 2 length bytes and 5 data bytes, to
        /// 17 bytes.
        /// </summary>
        public override void pack()
        {
            int len = 8 * Message.BUFFER_SIZE;
            bool[] temp = new bool[len];
            int outindex = 0;
            Util.ConvertIntToBitArray(this.AntennaEnable_, 32).CopyTo(temp, outindex);
            outindex = outindex + 32;
            Util.ConvertIntToBitArray(this.Area_, 8).CopyTo(temp, outindex);
            outindex = outindex + 8;
            Util.ConvertIntToBitArray(this.Start_, 16).CopyTo(temp, outindex);
            outindex = outindex + 16;
            Util.ConvertIntToBitArray(this.Len_, 16).CopyTo(temp, outindex);
            outindex = outindex + 16;            
            if (this.Filter_ != null)
            {
                Util.ConvertIntToBitArray(0x01, 8).CopyTo(temp, outindex);
                outindex = outindex + 8;
                byte[] fil = this.Filter_.toBytes();
                // Only the filter carries a 16-bit byte count after its PID; the password and the
                // one-byte fields are written without one.
                Util.ConvertIntToBitArray((uint)fil.Length, 16).CopyTo(temp, outindex);
                outindex = outindex + 16;
                Util.ConvertByteArrayToBitArray(fil).CopyTo(temp, outindex);
                outindex = outindex + 8 * fil.Length;
            }
            if (!string.IsNullOrEmpty(this.HexPassword_))
            {
                Util.ConvertIntToBitArray(0x02, 8).CopyTo(temp, outindex);
                outindex = outindex + 8;
                // The password text is converted from hex to bytes and written at whatever length
                // that gives, with no length field.
                byte[] rs = Util.ConvertHexStringToByteArray(HexPassword_);
                Util.ConvertByteArrayToBitArray(rs).CopyTo(temp, outindex);
                outindex = outindex + 8 * rs.Length;
            }
            // A block value of 0 cannot be told apart from unset, so it is never sent.
            if (Block_ != 0)
            {
                Util.ConvertIntToBitArray(0x03, 8).CopyTo(temp, outindex);
                outindex = outindex + 8;
                Util.ConvertIntToBitArray(Block_, 8).CopyTo(temp, outindex);
                outindex = outindex + 8;
            }
            if (255 != KeepCarrier_)
            {
                Util.ConvertIntToBitArray(0x04, 8).CopyTo(temp, outindex);
                outindex = outindex + 8;
                Util.ConvertIntToBitArray(KeepCarrier_, 8).CopyTo(temp, outindex);
                outindex = outindex + 8;
            }           
            //将全局开辟的字节大小数组“截取”为实际的大小
            bool[] temp2 = new bool[outindex];
            System.Array.Copy(temp, 0, temp2, 0, outindex);
            this.cData = Util.ConvertBitArrayToByteArray(temp2);
            w = cData.Length;
        }
  
        /// <summary>
        /// The reply body is just a result code in its first byte. Codes 0x00 to 0x0B map to
        /// localized text, with 0x02 and 0x05 sharing one message; any other code leaves RtMsg
        /// unchanged.
        /// </summary>
        public override void ackUnpack()
        {
            Dictionary<byte, String> Rtcode = new Dictionary<byte, string>();
            Rtcode.Add(0x00, ObjectLangUtil.GetString(P11_Const.reader_error_hints8));//"操作成功");
            Rtcode.Add(0x01, ObjectLangUtil.GetString(P11_Const.reader_error_hints97));// "标签访问密码错误");
            Rtcode.Add(0x02, ObjectLangUtil.GetString(P11_Const.reader_error_hints98));// "控制字错误");
            Rtcode.Add(0x03, ObjectLangUtil.GetString(P11_Const.reader_error_efuse_fail));// "Efuse擦除失败");
            Rtcode.Add(0x04, ObjectLangUtil.GetString(P11_Const.reader_error_cmd_time_out));// "执行命令超时");
            Rtcode.Add(0x05, ObjectLangUtil.GetString(P11_Const.reader_error_hints98));// "控制字错误");
            Rtcode.Add(0x06, ObjectLangUtil.GetString(P11_Const.reader_error_ops_fail));// "操作失败");
            Rtcode.Add(0x07, ObjectLangUtil.GetString(P11_Const.reader_error_kill_cmd_do_nothing));// "无命令需要执行");
            Rtcode.Add(0x08, ObjectLangUtil.GetString(P11_Const.reader_error_fail_back_read_or_ask_max_expire));// "读卡次数回退(通常应答次数已经达到设置的最大值，返回的错误码表示标签在RN16操作时已经回退到Ready状态)");
            Rtcode.Add(0x09, ObjectLangUtil.GetString(P11_Const.reader_error_hints2));// "参数范围错误");
            Rtcode.Add(0x0A, ObjectLangUtil.GetString(P11_Const.reader_error_hints3));// "命令解析错误");
            Rtcode.Add(0x0B, ObjectLangUtil.GetString(P11_Const.reader_error_ack_fail));// "链路层没有应答");

            if (null != cData && 0 != cData.Length)
            {
                RtCode = cData[0];
                if (Rtcode.ContainsKey(RtCode))
                {
                    RtMsg = Rtcode[RtCode];
                }
            }
        }
    }
}
