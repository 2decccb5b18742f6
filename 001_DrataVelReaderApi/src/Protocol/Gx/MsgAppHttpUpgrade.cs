/*
 * Asks the device to upgrade over HTTP from a URL, optionally with a four-part version. pack
 * writes a 16-bit URL length and the ASCII URL bytes. When AppVersion splits into exactly four
 * dot-separated parts, it then adds tag 0x01 and one byte per part. ackUnpack reads a single
 * status byte and maps it to text.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Text;

    using DrataVel.Reader.Api.Utils;

    public class MsgAppHttpUpgrade : Message
    {
        private string _url;

        private string _version;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsgAppHttpUpgrade()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 84;
                w = 0;
            }
            catch {}
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void pack()
        {
            bool[] bitData = new bool[BUFFER_SIZE * 8];
            int i = 0;

            // URL
            Util.ConvertIntToBitArray((uint)_url.Length, 16).CopyTo(bitData, i);
            i += 16;
            byte[] urlData = Encoding.ASCII.GetBytes(_url);
            Util.ConvertByteArrayToBitArray(urlData).CopyTo(bitData, i);
            i += urlData.Length * 8;

            // Version
            if (!String.IsNullOrEmpty(_version))
            {
                string[] fragments = _version.Split('.');
                if (fragments.Length == 4)
                {
                    Util.ConvertIntToBitArray(0x1, 8).CopyTo(bitData, i);
                    i += 8;
                    for (int j = 0; j < 4; j++)
                    {
                        Util.ConvertIntToBitArray(Byte.Parse(fragments[j]), 8).CopyTo(bitData, i);
                        i += 8;
                    }
                }
            }

            bool[] temp = new bool[i];
            Array.Copy(bitData, 0, temp, 0, i);
            cData = Util.ConvertBitArrayToByteArray(temp);

            w = cData.Length;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ackUnpack()
        {
            Dictionary<byte, string> rtCodeDic = new Dictionary<byte, string>
            {
                {0x00, "Successful"},
                {0x01, "Error in url or connection"},
                {0x02, "Error in local intermediate files"}
            };
            // Only a one-byte reply is read; that byte is the status, and a code not in the table
            // leaves RtMsg as it was.
            if (cData != null && cData.Length == 1)
            {
                RtCode = cData[0];
                if (rtCodeDic.ContainsKey(RtCode))
                {
                    RtMsg = rtCodeDic[RtCode];
                }
            }
        }

        public string LsUrl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _url; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _url = value; }
        }

        public string AppVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _version; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _version = value; }
        }
    }
}
