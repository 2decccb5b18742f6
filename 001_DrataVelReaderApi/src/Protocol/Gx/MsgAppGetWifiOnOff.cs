/*
 * Reads an on/off state: the request carries no body, and a one-byte reply is stored as OnOff.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
    using System.Runtime.CompilerServices;

    using DrataVel.Reader.Api.Utils;

    public class MsgAppGetWifiOnOff : Message
    {
        private byte _onOff;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsgAppGetWifiOnOff()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 56;
                w = 0;
            }
            catch {}
        }

        /// <summary>
        /// Writes nothing and does not touch cData, because this request has no body.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void pack()
        {
            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ackUnpack()
        {
            // Only a reply of exactly one byte is accepted; a reply of any other length leaves
            // both OnOff and RtCode unchanged.
            if (cData != null && cData.Length == 1)
            {
                _onOff = cData[0];
                RtCode = 0x00;
            }
        }

        public byte OnOff
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _onOff; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _onOff = value; }
        }
    }
}
