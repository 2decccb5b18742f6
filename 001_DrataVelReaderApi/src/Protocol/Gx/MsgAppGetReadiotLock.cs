/*
 * Decodes the reader's reply to an application-category request with message id 0x81 into a table
 * of per-lock status bytes. The constructor fixes the message type, and once the reply payload is
 * in cData, ackUnpack fills DicLockState and sets RtCode.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
    using DrataVel.Reader.Api.Utils;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// 使用锁指令
    /// </summary>
    public class MsgAppGetReadiotLock : Message
    {
        /// <summary>
        /// 存放状态的数组
        /// </summary>
        private Dictionary<int, byte> dicLockState;

        /// <summary>
        /// 锁的状态
        /// </summary>
        public Dictionary<int, byte> DicLockState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Stays null until ackUnpack has run on a non-empty payload.
                return this.dicLockState;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.dicLockState = value;
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsgAppGetReadiotLock()
        {
            try
            {
                msgType = new MsgType();
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                this.msgType.msgId = 0x81;
                w = 0;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 命令反序列化，byte流转换为命令类型对象
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ackUnpack()
        {
            if ((this.cData != null) && (this.cData.Length != 0))
            {
                // Reads one byte per lock, keyed from 1 to 12. A 5-byte payload yields keys 1
                // through 5, and bytes past the twelfth are ignored.
                int index = 0;
                BitArray bits = Util.ConvertByteArrayToBitArray(this.cData);
                this.dicLockState = new Dictionary<int, byte>();
                for (int i = 1; i <= 12; i++)
                {
                    // index counts bits, so index / 8 is the next unread byte; stopping here keeps
                    // a short payload from being read past its end.
                    if ((index / 8) >= this.cData.Length)
                    {
                        break;
                    }
                    byte key = (byte) Util.CalculateVal(ref bits, ref index, 8);
                    this.dicLockState.Add(i, key);
                }
                // Any non-empty reply counts as success, while a null or empty one leaves RtCode
                // and the previous dictionary untouched.
                this.RtCode = 0;
            }
        }
    }
}
