/*
 * Packs a module setting command whose first byte, RwType, decides whether three tagged setting
 * bytes follow. It then unpacks the reply's status byte and, when the reply is long enough, those
 * same three values. The fields are shared by pack and ackUnpack, so a long reply overwrites
 * AntChangeOnOff, AntStatusOnOff and ModuleTemperature with the module's values.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary> 模块开启或者关闭主动上传数据功能</summary>
    public class MsgBaseLogOnOff : Message
    {
        /// <summary> 读写器温度参数
        ///  0：读写器不需要返回当前温度
        /// 1：读写器返回当前温度
        /// </summary>
        private byte rwType;

        /// <summary>  输出OIO 信号参数 
        ///              /// bit0：时能或禁止模块主动上传天线状态
        /// Bit 1:保留
        /// Bit2-5：由于注册协议要求回复天线state只有盘点开始之前需要回复，为了兼容模块不需要改动该部分，将该值进行存储，然后弹出对话框提示用户选择。
        /// 0 代表选择盘点之前
        /// 1 代表不做任何操作
        /// Bit6，Bit7保留
        /// </summary>
        private byte antChangeOnOff;

        /// <summary> 背向链路状态
        /// bit0：时能或禁止模块主动上传天线状态
        /// bit1：时能或禁止模块主动上传背向链路状态（该功能客户端上层应用不需要显示）
        /// Bit2-6：预留
        /// Bit7 上电后是否为自动波特率还是速度代码表示的波特率，0 为自动，1 为速度代码
        /// （该位用于表示上电后模块的工作状态0 为自动波特率，1 为上次通讯所用的波特率。
        /// 该位无法用于存储其他参数，因此独立成为一位。客户端应用层不好显示该参数，仅做参考）
        /// </summary>
        private byte antStatusOnOff;


        ///<summary> 模块温度  /// </summary>
        private byte moduleTemperature;

        /** 获取读取读写器温度的方式 */
        public byte RwType { get => rwType; set => rwType = value; }

        /**  获取天线检测周期 输出OIO 信号参数 */
        public byte AntChangeOnOff { get => antChangeOnOff; set => antChangeOnOff = value; }

        /** 获取背向链路状态 */
        public byte AntStatusOnOff { get => antStatusOnOff; set => antStatusOnOff = value; }

        /** 获取模块温度 */
        public byte ModuleTemperature { get => moduleTemperature; set => moduleTemperature = value; }

        /// <summary>  /// 构造方法
        /// </summary>
        public MsgBaseLogOnOff() : base()
        {
            msgType = new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
            msgType.msgId = 0x0F;
            // w stays 0 until pack computes the payload length.
            this.w = 0;
        }

        /// <summary> 消息pack方法。为应用程序辅助类产生完整消息，方便传输</summary>
        public override void pack()
        {
            bool[] sendBuffBits = new bool[8 * BUFFER_SIZE];
            int offSet = 0;
            /// 读取读写器温度的方式
            Util.ConvertIntToBitArray(rwType, 8).CopyTo(sendBuffBits, offSet);
            offSet += 8;
            // Only RwType 1 adds the three settings, each as a tag byte (1, 2, 3) and a value
            // byte, making 8+6×8 = 56 bits, or 7 bytes; any other RwType sends just one byte.
            if (1 == rwType)
            {
                /// 天线检测周期
                Util.ConvertIntToBitArray(1u, 8).CopyTo(sendBuffBits, offSet);
                offSet += 8;
                Util.ConvertIntToBitArray(antChangeOnOff, 8).CopyTo(sendBuffBits, offSet);
                offSet += 8;

                /// 背向链路状态
                Util.ConvertIntToBitArray(2u, 8).CopyTo(sendBuffBits, offSet);
                offSet += 8;
                Util.ConvertIntToBitArray(antStatusOnOff, 8).CopyTo(sendBuffBits, offSet);
                offSet += 8;

                ///模块温度 ModuleTemperature
                Util.ConvertIntToBitArray(3u, 8).CopyTo(sendBuffBits, offSet);
                offSet += 8;
                Util.ConvertIntToBitArray(moduleTemperature, 8).CopyTo(sendBuffBits, offSet);
                offSet += 8;
            }

            // Trimming keeps only the written bits, so cData is either 1 or 7 bytes.
            bool[] trimmedBits = new bool[offSet];
            Array.Copy(sendBuffBits, 0, trimmedBits, 0, offSet);
            cData = Util.ConvertBitArrayToByteArray(trimmedBits);
            w = cData.Length;
        }

        /// <summary>消息解析方法。当生成或收到模块应答消息时，调用该方法在用户层面上分析应答消息。</summary>
        public override void ackUnpack()
        {
            Dictionary<byte, String> rtStatusCheck = new Dictionary<byte, String>
                {
                    {0, "RtSuccess: Command Succeeded" },
                    {1, "FailInvalid: Command Invalid Content"}
                };
            // Unlike the inventory and lock replies, any non-empty reply is read; byte 0 becomes
            // RtCode, and RtMsg is set only for codes 0 and 1.
            if ((null != cData) && (cData.Length > 0))
            {
                RtCode = cData[0];
                if (rtStatusCheck.ContainsKey(RtCode))
                {
                    RtMsg = rtStatusCheck[RtCode];
                }
                // A reply of at least 7 bytes is read as the three tag/value pairs in the order
                // pack writes them; a shorter reply leaves the fields unchanged, and bytes past
                // the seventh are ignored.
                if (cData.Length >= 7)
                {
                    System.Collections.BitArray BA = Util.ConvertByteArrayToBitArray(cData);
                    // Reading starts at bit 8 to skip the status byte; offset is passed by ref, so
                    // successive calls read successive bytes.
                    Int32 offset = 8;

                    // The tag byte is read and dropped without checking its value, so values are
                    // matched by position, not by tag.
                    Util.CalculateVal(ref BA, ref offset, 8);
                    antChangeOnOff = (byte)Util.CalculateVal(ref BA, ref offset, 8);

                    Util.CalculateVal(ref BA, ref offset, 8);
                    antStatusOnOff = (byte)Util.CalculateVal(ref BA, ref offset, 8);

                    Util.CalculateVal(ref BA, ref offset, 8);
                    moduleTemperature = (byte)Util.CalculateVal(ref BA, ref offset, 8);
                }
            }
        }
    }
}
