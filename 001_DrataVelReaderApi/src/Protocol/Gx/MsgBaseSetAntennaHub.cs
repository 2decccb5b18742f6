/*
 * Packs a table that maps each selected antenna to a pass-through antenna into the payload of a
 * hub setting message, and reads back a one-byte status. Each dictionary entry becomes 3 bytes in
 * enumeration order: an 8-bit key, then a 16-bit value. ackUnpack turns a one-byte reply into
 * RtCode and RtMsg.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections.Generic;


namespace DrataVel.Reader.Api.Protocol.Gx {
    /// <summary>
    /// 采用射频透传名天线的设置命令
    /// </summary>
    public class MsgBaseSetAntennaHub : Message {
        private Dictionary<byte, ushort> _dicHub;
        /// <summary>
        /// 数据，0x01,为选择天线，<br />
        /// 0x02，为透传天线,为dictionary，其中<br />
        /// Key是天线标签，1~255;value是透传天线，1~255;
        /// </summary>
        public Dictionary<byte, ushort> DicHub {
            get { return _dicHub; }
            set { _dicHub = value; }
        }
        public MsgBaseSetAntennaHub()  {
            this.msgType = new MsgType();
            this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
            this.msgType.msgId = 0x07;
            // Starts with an empty map, so pack sends nothing until entries are added.
            _dicHub = new Dictionary<byte, ushort>();
            w = 0x00;
        }

        /// <summary>
        /// 打包数据
        /// </summary>
        public override void pack() {
            // With a null or empty map pack returns early and leaves cData and w as they
            // were.
            if ((_dicHub != null) && (_dicHub.Count > 0)) {
                // The entries must fit in 8 * BUFFER_SIZE bits, 24 bits each, or CopyTo throws.
                bool[] data = new bool[Message.BUFFER_SIZE * 8];
                int index = 0;

                // No count or tag is written, so the payload length alone gives the number of
                // entries. For example, {1→3, 2→5} packs to 6 bytes, and w becomes 6.
                foreach (KeyValuePair<byte, ushort> p in _dicHub) {
                    Util.ConvertIntToBitArray(p.Key, 8).CopyTo(data, index);
                    index += 8;
                    Util.ConvertIntToBitArray(p.Value, 16).CopyTo(data, index);
                    index += 16;
                }

                bool[] dataNoFree = new bool[index];
                Array.Copy(data, 0, dataNoFree, 0, index);

                cData = Util.ConvertBitArrayToByteArray(dataNoFree);
                w = cData.Length;                
            }
        }

        /// <summary>
        /// 解包，成功控制在这里解来的；如果是参数返回，要在这里解成功，否则解不出来
        /// </summary>
        public override void ackUnpack() {
            System.Collections.Generic.Dictionary<byte, string> retCodeDic = new System.Collections.Generic.Dictionary<byte, string>()
            {
                {0x00, "执行成功"},
                {0x01, "射频链路类型错误"},
                {0x02, "自定义参数错误"}
            };
            // Only an exact one-byte reply is read; a code missing from the table keeps the
            // previous RtMsg.
            if ((cData != null) && (cData.Length == 1)) {
                RtCode = cData[0];
                if (retCodeDic.ContainsKey(RtCode)) {
                    RtMsg = retCodeDic[cData[0]];
                }
            }
        }
    }
}
