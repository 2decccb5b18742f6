/*
 * Sends an app request with no body and decodes a reply that carries eight identity and connection
 * values. The constructor fixes the message type and sets w to 0, and pack writes nothing.
 * ackUnpack then walks cData with one bit cursor that every field shares. Seven of the values are
 * strings, each a 16-bit length followed by that many bytes decoded as ASCII. ProductId is a fixed
 * 32-bit number read between ForkId and ProductKey. Each field is read only while bytes remain, so
 * a short reply fills the leading fields and leaves the others as they were.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using DrataVel.Reader.Api.Utils;
using DrataVel.Reader.Api.Protocol;
using System.Collections;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppGetSfFork : Message
    {
        /// <summary>
        /// These fields hold whatever ackUnpack last decoded, or null when the reply never reached
        /// them.
        /// </summary>
        private string building_id;
        public string BuildingId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return building_id; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { building_id = value; }
        }
        private string fork_id;
        public string ForkId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return fork_id; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { fork_id = value; }
        }
        private uint product_id;
        public uint ProductId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return product_id; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { product_id = value; }
        }
        private string product_key;
        public string ProductKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return product_key; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { product_key = value; }
        }
        private string product_pwd;
        public string ProductPwd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return product_pwd; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { product_pwd = value; }
        }
        private string device_imei;
        public string DeviceImei
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return device_imei; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { device_imei = value; }
        }
        private string device_pwd;
        public string DevicePwd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return device_pwd; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { device_pwd = value; }
        }
        private string mqttserver_link;
        public string MqttServerLink
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mqttserver_link; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mqttserver_link = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
 public MsgAppGetSfFork()
        {
            try{
            msgType = new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
            // An app command with message id 68; the request has no body, so pack writes nothing.
            msgType.msgId = 68;
            w = 0;
            }catch{}
        }

        /// <summary>
        /// Overridden to do nothing, so no body bytes are produced and w stays 0 from the
        /// constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
 public override void pack()
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
 public override void ackUnpack()
        {
            // When the reply is null or empty, nothing is decoded and RtCode keeps its previous
            // value.
            if(cData != null && cData.Length != 0)
            {
                // This is a bit cursor into cData. Dividing it by 8 gives the byte offset of the
                // next field, which is exact because every field here is a whole number of bytes.
                int Num_Bits_Handled = 0;
                BitArray bit_cData = Util.ConvertByteArrayToBitArray(cData);
                // Each block first checks that at least one byte remains. A reply that ends after
                // any field therefore stops there instead of reading a length prefix beyond cData.
                if (Num_Bits_Handled / 8 < cData.Length)
                {
                    ushort itmp;
                    itmp = (System.UInt16)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 16));
                    // A zero length, or one that would run past cData, skips the copy and leaves
                    // building_id unchanged. For example, with the cursor at byte 2 and 10 bytes
                    // of cData, a length of 8 fits (2 + 8 = 10) but 9 does not.
                    if (itmp > 0 && Num_Bits_Handled / 8 + itmp <= cData.Length)
                    {
                        byte[] tmp = new byte[itmp];
                        // The copy reads the byte array rather than the bit array, which is why
                        // the cursor must sit on a byte boundary. Afterwards the cursor moves past
                        // the string at 8 bits per byte.
                        Array.Copy(cData, Num_Bits_Handled / 8, tmp, 0, itmp);
                        building_id = (System.Text.Encoding.ASCII.GetString(tmp));
                        Num_Bits_Handled += 8 * itmp;
                    }
                }
                // Uses the same length-prefixed layout as BuildingId, starting where the previous
                // field ended.
                if (Num_Bits_Handled / 8 < cData.Length)
                {
                    ushort itmp;
                    itmp = (System.UInt16)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 16));
                    if (itmp > 0 && Num_Bits_Handled / 8 + itmp <= cData.Length)
                    {
                        byte[] tmp = new byte[itmp];
                        Array.Copy(cData, Num_Bits_Handled / 8, tmp, 0, itmp);
                        fork_id = (System.Text.Encoding.ASCII.GetString(tmp));
                        Num_Bits_Handled += 8 * itmp;
                    }
                }
                // ProductId has no length prefix and is read as a fixed 32-bit value. The guard
                // checks only that one byte remains.
                if (Num_Bits_Handled / 8 < cData.Length)
                {
                    product_id = (uint) (Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 32));
                }
                // From here on, the four strings up to DevicePwd repeat the same
                // length-check-copy-advance pattern in reply order.
                if (Num_Bits_Handled / 8 < cData.Length)
                {
                    ushort itmp;
                    itmp = (System.UInt16)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 16));
                    if (itmp > 0 && Num_Bits_Handled / 8 + itmp <= cData.Length)
                    {
                        byte[] tmp = new byte[itmp];
                        Array.Copy(cData, Num_Bits_Handled / 8, tmp, 0, itmp);
                        product_key = (System.Text.Encoding.ASCII.GetString(tmp));
                        Num_Bits_Handled += 8 * itmp;
                    }
                }
                if (Num_Bits_Handled / 8 < cData.Length)
                {
                    ushort itmp;
                    itmp = (System.UInt16)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 16));
                    if (itmp > 0 && Num_Bits_Handled / 8 + itmp <= cData.Length)
                    {
                        byte[] tmp = new byte[itmp];
                        Array.Copy(cData, Num_Bits_Handled / 8, tmp, 0, itmp);
                        product_pwd = (System.Text.Encoding.ASCII.GetString(tmp));
                        Num_Bits_Handled += 8 * itmp;
                    }
                }
                if (Num_Bits_Handled / 8 < cData.Length)
                {
                    ushort itmp;
                    itmp = (System.UInt16)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 16));
                    if (itmp > 0 && Num_Bits_Handled / 8 + itmp <= cData.Length)
                    {
                        byte[] tmp = new byte[itmp];
                        Array.Copy(cData, Num_Bits_Handled / 8, tmp, 0, itmp);
                        device_imei = (System.Text.Encoding.ASCII.GetString(tmp));
                        Num_Bits_Handled += 8 * itmp;
                    }
                }
                if (Num_Bits_Handled / 8 < cData.Length)
                {
                    ushort itmp;
                    itmp = (System.UInt16)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 16));
                    if (itmp > 0 && Num_Bits_Handled / 8 + itmp <= cData.Length)
                    {
                        byte[] tmp = new byte[itmp];
                        Array.Copy(cData, Num_Bits_Handled / 8, tmp, 0, itmp);
                        device_pwd = (System.Text.Encoding.ASCII.GetString(tmp));
                        Num_Bits_Handled += 8 * itmp;
                    }
                }
                // This is the last field in the reply; any bytes after it are ignored.
                if (Num_Bits_Handled / 8 < cData.Length)
                {
                    ushort itmp;
                    itmp = (System.UInt16)(Util.CalculateVal(ref bit_cData, ref Num_Bits_Handled, 16));
                    if (itmp > 0 && Num_Bits_Handled / 8 + itmp <= cData.Length)
                    {
                        byte[] tmp = new byte[itmp];
                        Array.Copy(cData, Num_Bits_Handled / 8, tmp, 0, itmp);
                        mqttserver_link = (System.Text.Encoding.ASCII.GetString(tmp));
                        Num_Bits_Handled += 8 * itmp;
                    }
                }
                // RtCode is set to 0 once the reply is non-empty, however many of the optional
                // fields were present.
                RtCode = 0;
            }
        }
    }
}
