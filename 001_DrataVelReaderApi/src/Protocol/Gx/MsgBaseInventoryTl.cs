using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /** <summary> 台联盘点  </summary> */
    [Serializable]
    public class MsgBaseInventoryTl : Message
    {

        /// <summary> 0000 0[Antenna 8][Antenna 7][Antenna 6][Antenna 5][Antenna 4][Antenna 3][Antenna 2][Antenna 1]   /// 要启动的天线序号 /// </summary>
        private uint antennaEnable;

        /// <summary> 0：单次盘点时不返回数据区。  /// 1：单次盘点时返回数据区。  /// 盘点方式为单次时有效。  /// </summary>
        private byte inventoryMode;

        /// <summary> 超时时间  单位：包 </summary>
        private uint timeout;

        /// <summary>  获取启动的天线序号  /// </summary>
        /// <returns>启动的天线序号 </returns>
        /// <summary>  设置启动的天线序号  /// </summary>
        /// <param name="antennaEnable">启动的天线序号 </param>
        public uint AntennaEnable { get =>antennaEnable; set =>antennaEnable = value; }

        /// <summary>  获取InventoryMode 盘点模式  /// </summary>
        /// <returns>InventoryMode </returns>
        /// <summary>  设置InventoryMode 盘点模式  /// </summary>
        /// <param name="inventoryMode">盘点模式 </param>
        public byte InventoryMode { get =>inventoryMode; set => inventoryMode = value; }

        /// <summary>  获取超时时间  单位包  /// </summary>
        /// <returns>超时时间：单位（包） </returns>
        /// <summary>  设置超时时间  单位包  /// </summary>
        /// <param name="timeout">超时时间：单位（包）</param>
        public uint Timeout { get => timeout; set => timeout = value; }

        /** <summary> 台联标签盘点构造方法 </summary> */
        public MsgBaseInventoryTl() : base()
        {
            // The message id tells this inventory apart from the national-standard inventory,
            // which is also a base command.
            msgType = new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
            msgType.msgId = 0x70;
            this.w = 0;
        }

        /** <summary> 台联盘点消息打包，将类中参数转换为byte[]  </summary> */
        public override void pack()
        {
            bool[] sendBuffBits = new bool[8 * BUFFER_SIZE];

            int offSet = 0;

            // The antenna mask and mode byte are always sent in this order. The module decodes
            // them by position.
            Util.ConvertIntToBitArray(antennaEnable, 32).CopyTo(sendBuffBits, offSet);
            offSet += 32;
            Util.ConvertIntToBitArray(inventoryMode, 8).CopyTo(sendBuffBits, offSet);
            offSet += 8;
            // A zero timeout leaves the parameter out. A non-zero timeout is sent as id 23 with a
            // 32-bit value. Here the unit is packets rather than milliseconds, even though the id
            // is the same as in the national-standard inventory.
            if (0 != timeout)
            {
                Util.ConvertIntToBitArray(23u, 8).CopyTo(sendBuffBits, offSet);
                offSet += 8;
                Util.ConvertIntToBitArray(timeout, 32).CopyTo(sendBuffBits, offSet);
                offSet += 32;
            }
            // The payload is either 5 bytes, with no timeout, or 10 bytes, with 1 id byte and 4
            // timeout bytes added.
            bool[] trimmedBits = new bool[offSet];
            Array.Copy(sendBuffBits, 0, trimmedBits, 0, offSet);
            cData = Util.ConvertBitArrayToByteArray(trimmedBits);
            w = cData.Length;
        }

        /** <summary> 台联盘点消息返回消息解析 </summary> */
        public override void ackUnpack()
        {
            // In this table code 5 means a bad antenna and invalid content moves to 6. This
            // differs from the national-standard inventory, so the tables must not be shared
            // between messages.
            Dictionary<byte, String> rtStatusCheck = new Dictionary<byte, String>
                {
                    {0, "RtSuccess: Command Succeeded" },
                    {1, "FailWorkRegion: Unknown Work region"},
                    {2, "FailWorkFreq: Frequency is not support"},
                    {3, "FailHoping: Hoping status not same to the hoping parameter"},
                    {4, "FailBufOver: Return buffer is overflow"},
                    {5, "FailAntBad: Antenna has don't been connected or is damaged"},
                    {6, "FailInvalid: Command Invalid Content"}
                };
            // Only a one-byte reply sets the status. Any other length leaves RtCode and RtMsg as
            // they were.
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
