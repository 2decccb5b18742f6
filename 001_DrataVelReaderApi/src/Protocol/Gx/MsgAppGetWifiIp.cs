/*
 * Requests Wi-Fi IP settings and decodes the reply into dotted-quad strings plus optional
 * link-local IPv6 text. NetworkId works as a switch: at its UInt32.MaxValue default the request
 * body is empty, otherwise pack adds a tagged 32-bit id. ackUnpack moves one bit cursor n through
 * cData, reading fixed-width fields in a fixed order, so the order of the reads must match the
 * reply layout exactly.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Text;

    using DrataVel.Reader.Api.Utils;

    public class MsgAppGetWifiIp : Message
    {
        private byte _autoIp;

        private string _ip;

        private string _mask;

        private string _gateway;

        private string _dns1;

        private string _dns2;

        private uint _networkId;

        private string _linkLocalIpv6;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsgAppGetWifiIp()
        {
            // UInt32.MaxValue means that no network id is given, and pack tests for it, so the id
            // 4294967295 itself can never be sent.
            _networkId = UInt32.MaxValue;
            // Starts empty rather than null, so LinkLocalIpv6 is a usable string when the reply
            // has no IPv6 section.
            _linkLocalIpv6 = "";
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 54;
                w = 0;
            }
            catch {}
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void pack()
        {
            bool[] bitData = new bool[BUFFER_SIZE * 8];
            int i = 0;

            // With an id set the body is 5 bytes, tag 0x01 followed by the 32-bit id; without one,
            // temp has length 0 and cData holds no bytes.
            if (UInt32.MaxValue != _networkId)
            {
                Util.ConvertIntToBitArray(1, 8).CopyTo(bitData, i);
                i += 8;
                Util.ConvertIntToBitArray(_networkId, 32).CopyTo(bitData, i);
                i += 32;
            }

            bool[] temp = new bool[i];
            Array.Copy(bitData, 0, temp, 0, i);

            cData = Util.ConvertBitArrayToByteArray(temp);

            w = cData.Length;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ackUnpack()
        {
            if (cData != null && cData.Length != 0)
            {
                int n = 0;

                BitArray bitData = Util.ConvertByteArrayToBitArray(cData);
                // The fixed part of the reply is 21 bytes: one auto-IP byte, then five addresses
                // of 4 bytes each.
                _autoIp = (byte)Util.CalculateVal(ref bitData, ref n, 8);
                _ip = Util.CalculateVal(ref bitData, ref n, 8).ToString() + "." + Util.CalculateVal(ref bitData, ref n, 8) + "." + Util.CalculateVal(ref bitData, ref n, 8) + "." + Util.CalculateVal(ref bitData, ref n, 8);
                _mask = Util.CalculateVal(ref bitData, ref n, 8).ToString() + "." + Util.CalculateVal(ref bitData, ref n, 8) + "." + Util.CalculateVal(ref bitData, ref n, 8) + "." + Util.CalculateVal(ref bitData, ref n, 8);
                _gateway = Util.CalculateVal(ref bitData, ref n, 8).ToString() + "." + Util.CalculateVal(ref bitData, ref n, 8) + "." + Util.CalculateVal(ref bitData, ref n, 8) + "." + Util.CalculateVal(ref bitData, ref n, 8);
                _dns1 = Util.CalculateVal(ref bitData, ref n, 8).ToString() + "." + Util.CalculateVal(ref bitData, ref n, 8) + "." + Util.CalculateVal(ref bitData, ref n, 8) + "." + Util.CalculateVal(ref bitData, ref n, 8);
                _dns2 = Util.CalculateVal(ref bitData, ref n, 8).ToString() + "." + Util.CalculateVal(ref bitData, ref n, 8) + "." + Util.CalculateVal(ref bitData, ref n, 8) + "." + Util.CalculateVal(ref bitData, ref n, 8);
                // Anything after byte 21 is the optional IPv6 section; a reply of exactly 21 bytes
                // keeps LinkLocalIpv6 as "".
                if (n / 8 < cData.Length)
                {
                    // One byte is read only to move the cursor past it, then a 16-bit length
                    // follows: the cursor goes from 168 to 192 bits, so the ASCII text starts at
                    // byte 24.
                    _ = (byte)Util.CalculateVal(ref bitData, ref n, 8);
                    int length = (ushort)Util.CalculateVal(ref bitData, ref n, 16);
                    if (length > 0)
                    {
                        byte[] linkLocalIpv6 = new byte[length];
                        Array.Copy(cData, n / 8, linkLocalIpv6, 0, length);
                        _linkLocalIpv6 = Encoding.ASCII.GetString(linkLocalIpv6);
                        n += 8 * length;
                    }

                }
                // Any non-empty reply counts as success; no status byte is read.
                RtCode = 0x00;
            }
        }

        /// <summary>
        /// Auto IP
        /// </summary>
        public byte AutoIp
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _autoIp; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _autoIp = value; }
        }

        /// <summary>
        /// IP address
        /// </summary>
        public string IP
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ip; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ip = value; }
        }

        /// <summary>
        /// Mask
        /// </summary>
        public string Mask
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _mask; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _mask = value; }
        }

        /// <summary>
        /// Gateway
        /// </summary>
        public string Gateway
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _gateway; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _gateway = value; }
        }

        /// <summary>
        /// DNS 1
        /// </summary>
        public string Dns1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dns1; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _dns1 = value; }
        }

        /// <summary>
        /// DNS 2
        /// </summary>
        public string Dns2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dns2; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _dns2 = value; }
        }

        /// <summary>
        /// Setting this to any value other than UInt32.MaxValue before pack puts the id in the
        /// request.
        /// </summary>
        public uint NetworkId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _networkId; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _networkId = value; }
        }

        public string LinkLocalIpv6
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _linkLocalIpv6; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _linkLocalIpv6 = value; }
        }
    }
}
