/*
 * Packs an automatic dormancy setting and reads back a one-byte status. The first payload byte is
 * OnOff itself, and tagged fields follow only when it equals 1: 0x01 with a 16-bit FreeTime
 * always, then 0x02 with a 16-bit InventoryTime when that value is nonzero. For example, OnOff=1,
 * FreeTime=3, InventoryTime=200 packs to 1 + 3 + 3 = 7 bytes, while OnOff=0 packs to a single byte
 * and both times are ignored.
 */
using DrataVel.Reader.Api.Utils;
using System;


namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 设置自动休眠
    /// </summary>
    public class MsgBaseSetAutoDormancy : Message
    {
        private byte _onOff;
        /// <summary>
        /// 0 关闭，1,开启
        /// </summary>
        public byte OnOff
        {
            get { return _onOff; }
            set { _onOff = value; }
        }

        private ushort _freeTime;
        /// <summary>
        /// 空闲多长时间进入自动休眠，默认3s
        /// </summary>
        public ushort FreeTime
        {
            get { return _freeTime; }
            set { _freeTime = value; }
        }

        private ushort _inventoryTime;
        /// <summary>
        /// 存在标签时进入入盘存的时间，默认200ms
        /// </summary>
        public ushort InventoryTime
        {
            get { return _inventoryTime; }
            set { _inventoryTime = value; }
        }
        /// <summary>
        /// The constructor assigns no times, so FreeTime and InventoryTime start at 0 until set by
        /// the caller.
        /// </summary>
        public MsgBaseSetAutoDormancy()
        {
            this.msgType = new MsgType();
            this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
            this.msgType.msgId = 0x0D;
            w = 0x00;
        }

        /// <summary>
        /// 打包数据
        /// </summary>
        public override void pack()
        {
            bool[] data = new bool[Message.BUFFER_SIZE * 8];
            int index = 0;

            //打开自动休眠
            Util.ConvertIntToBitArray(_onOff, 8).CopyTo(data, index);
            index += 8;

            // Any OnOff value other than 1, such as 2, also produces only the single byte.
            if (_onOff == 0x01)
            {
                Util.ConvertIntToBitArray(0x01, 8).CopyTo(data, index);
                index += 8;

                // FreeTime is sent even when it is 0, whereas a zero InventoryTime drops its whole
                // field.
                Util.ConvertIntToBitArray(_freeTime, 16).CopyTo(data, index);
                index += 16;
                if (_inventoryTime != 0)
                {
                    Util.ConvertIntToBitArray(0x02, 8).CopyTo(data, index);
                    index += 8;

                    Util.ConvertIntToBitArray(_inventoryTime, 16).CopyTo(data, index);
                    index += 16;
                }

            }

            // The trimmed array sets w to the real payload size: 1, 4 or 7 bytes depending on the
            // branches taken.
            bool[] dataNoFree = new bool[index];
            Array.Copy(data, 0, dataNoFree, 0, index);

            cData = Util.ConvertBitArrayToByteArray(dataNoFree);
            w = cData.Length;
        }

        /// <summary>
        /// 解包，成功控制在这里解来的；如果是参数返回，要在这里解成功，否则解不出来
        /// </summary>
        public override void ackUnpack()
        {
            System.Collections.Generic.Dictionary<byte, string> retCodeDic = new System.Collections.Generic.Dictionary<byte, string>()
            {
                {0x00, "成功"},
                {0x01, "失败"},
                {0x02, "透传天线，不含自动跳频"},
                {0x03, "自定义参数错误"}
            };
            // Only a reply of exactly one byte updates RtCode; codes outside the table leave RtMsg
            // unchanged.
            if ((cData != null) && (cData.Length == 1))
            {
                RtCode = cData[0];
                if (retCodeDic.ContainsKey(RtCode))
                {
                    RtMsg = retCodeDic[cData[0]];
                }
            }
        }


    }
}
