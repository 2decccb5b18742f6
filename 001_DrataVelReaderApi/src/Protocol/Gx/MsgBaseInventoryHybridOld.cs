using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary> 6B,GB多协议盘点 </summary>
    public class MsgBaseInventoryHybridOld : Message
    {

        /// <summary> 要启动的天线序号
        /// 0000 0[Antenna 8][Antenna 7][Antenna 6][Antenna 5][Antenna 4][Antenna 3][Antenna 2][Antenna 1] 
        /// 要启动的天线序号
        /// </summary>
        private uint antennaEnable;

        /// <summary>0：6B不返回数据区。
        ///  1：6B返回数据区。  
        /// </summary>
        private byte inventory6b;
        /// <summary> 0：GB不返回数据区。
        ///  1：GB返回数据区。 
        /// </summary>
        private byte inventoryGb;
        /// <summary> 要启动的天线序号</summary>
        public uint AntennaEnable { get => antennaEnable; set => antennaEnable = value; }
        /// <summary> 0：6B不返回数据区。
        ///  1：6B返回数据区。 
        /// </summary>
        public byte Inventory6b { get => inventory6b; set => inventory6b = value; }
        /// <summary> 0：GB不返回数据区。
        ///  1：GB返回数据区。 
        /// </summary>
        public byte InventoryGb { get => inventoryGb; set => inventoryGb = value; }
        public MsgBaseInventoryHybridOld() : base()
        {
            // A base command, like the other inventories; only the message id tells it apart.
            msgType = new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
            msgType.msgId = 0xA0;
            this.w = 0;
        }
        /// <summary> 消息打包处理  /// </summary>
        public override void pack()
        {
            bool[] sendBuffBits = new bool[8 * BUFFER_SIZE];
            int offSet = 0;

            // The payload has a fixed layout with no optional parameters: a 32-bit antenna mask,
            // then a 6B data-return byte, then a GB data-return byte. That is always 48 bits, or 6
            // bytes.
            Util.ConvertIntToBitArray(antennaEnable, 32).CopyTo(sendBuffBits, offSet);
            offSet += 32;
            Util.ConvertIntToBitArray(inventory6b, 8).CopyTo(sendBuffBits, offSet);
            offSet += 8;
            Util.ConvertIntToBitArray(inventoryGb, 8).CopyTo(sendBuffBits, offSet);
            offSet += 8;

            // The payload is trimmed to the bits written, so w is always 6 here.
            bool[] trimmedBits = new bool[offSet];
            Array.Copy(sendBuffBits, 0, trimmedBits, 0, offSet);
            cData = Util.ConvertBitArrayToByteArray(trimmedBits);
            w = cData.Length;
        }
        /// <summary>  盘点命令应答消息解析方法  /// </summary>
        public override void ackUnpack()
        {
            // This command reports only success or invalid content. Any other code keeps RtCode
            // but leaves RtMsg as it was.
            Dictionary<byte, String> rtStatusCheck = new Dictionary<byte, String>
                {
                    {0, "RtSuccess: Command Succeeded" },
                    {1, "FailInvalid: Command Invalid Content"}
                };
            // Replies whose length is not exactly one byte are ignored, and the status fields stay
            // unchanged.
            if ((null != cData) && (cData.Length == 1))
            {
                RtCode = cData[0];
                if (rtStatusCheck.ContainsKey(RtCode))
                {
                    RtMsg = rtStatusCheck[RtCode];
                }
            }
        }




    }
}
