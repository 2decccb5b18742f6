/*
 * Gets or sets the reader's Ethernet output settings (message id 100) as a list of tagged
 * parameters. The caller sets RwType and, for a set, only the fields to change. The constructor
 * fills OnOff, RemotePort, ChannelNo and RebootTimer with all-ones sentinels. pack skips OnOff,
 * the port and the channel while they hold their sentinel, and skips the two strings while they
 * are null or empty. pack writes the remaining tagged fields into cData and sets w, and ackUnpack
 * reads the status byte and, when the reply carries more, walks the same tags to fill the
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DrataVel.Reader.Api.Utils;
using System.Collections;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Enable/disable ethernet output
    /// </summary>
    public class MsgAppSzszOnOff : Message
    {
        private byte rwType;
        /// <summary>
        /// 0=Get, 1=Set
        /// </summary>
        public byte RwType
        {
            get { return rwType; }
            set { rwType = value; }
        }

        private byte onOff;
        /// <summary>
        /// 0=Disable output, 1=Enable output, 255=Ignore parameter
        /// </summary>
        public byte OnOff
        {
            get { return onOff; }
            set { onOff = value; }
        }

        private string remoteIp;
        /// <summary>
        /// Server IP address, only available for Rw=1 and OnOff=1
        /// </summary>
        public string RemoteIp
        {
            get { return remoteIp; }
            set { remoteIp = value; }
        }

        private ushort remotePort;
        /// <summary>
        /// Server port, only available for Rw=1 and OnOff=1
        /// </summary>
        public ushort RemotePort
        {
            get { return remotePort; }
            set { remotePort = value; }
        }

        private ushort channelNo;
        /// <summary>
        /// Channel number, only available for Rw=1 and OnOff=1
        /// </summary>
        public ushort ChannelNo
        {
            get { return channelNo; }
            set { channelNo = value; }
        }

        private string cipher;
        /// <summary>
        /// Cipher, only available for Rw=1 and OnOff=1
        /// </summary>
        public string Cipher
        {
            get { return cipher; }
            set { cipher = value; }
        }

        /// <summary>
        /// Serial number, sent and read back as tag 0x06 with a 16-bit length and ASCII bytes; null
        /// or empty leaves it out of a set.
        /// </summary>
        private string serialNo;

        public string SerialNo
        {
            get { return serialNo; }
            set { serialNo = value; }
        }

        private uint rebootTimer;
        /// <summary>
        /// Device reboot time, unit: ms
        /// </summary>
        public uint RebootTimer
        {
            get { return rebootTimer; }
            set { rebootTimer = value; }
        }

        public MsgAppSzszOnOff()
        {
            // These values mark a field as not given, and pack omits OnOff, RemotePort and
            // ChannelNo while they hold them, so a set only sends what the caller assigned;
            // RebootTimer is still sent with its sentinel.
            onOff = 255;
            remotePort = 65535;
            channelNo = 65535;
            rebootTimer = uint.MaxValue;
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                msgType.msgId = 100;
                w = 0;
            }
            catch (Exception e)
            {

            }

        }

        public override void pack()
        {
            bool[] bitCMD = new bool[Message.BUFFER_SIZE * 8];
            int offset = 0;

            // The first byte is the get/set selector; any RwType other than 1 sends only this
            // byte, so w = 1.
            Util.ConvertIntToBitArray(rwType, 8).CopyTo(bitCMD, offset);
            offset += 8;

            // Each parameter below is a one-byte tag followed by its value, written in fixed order
            // 0x01 to 0x06 and then 0x10.
            if (1 == rwType)//set
            {
                if (255 != onOff)
                {
                    Util.ConvertIntToBitArray(0x01, 8).CopyTo(bitCMD, offset);
                    offset += 8;
                    Util.ConvertIntToBitArray(onOff, 8).CopyTo(bitCMD, offset);
                    offset += 8;
                }
                if (!string.IsNullOrEmpty(remoteIp))
                {
                    Util.ConvertIntToBitArray(0x02, 8).CopyTo(bitCMD, offset);
                    offset += 8;

                    // Each dot-separated part is parsed as one byte and written after tag 0x02, so
                    // a four-part address adds five bytes; byte.Parse throws on a part outside 0
                    // to 255 or not numeric.
                    var ips = remoteIp.Split('.');
                    foreach (string ip in ips)
                    {
                        Util.ConvertIntToBitArray(byte.Parse(ip), 8).CopyTo(bitCMD, offset);
                        offset += 8;
                    }
                }
                if (65535 != remotePort)
                {
                    Util.ConvertIntToBitArray(0x03, 8).CopyTo(bitCMD, offset);
                    offset += 8;
                    Util.ConvertIntToBitArray(remotePort, 16).CopyTo(bitCMD, offset);
                    offset += 16;
                }

                if (65535 != channelNo)
                {
                    Util.ConvertIntToBitArray(0x04, 8).CopyTo(bitCMD, offset);
                    offset += 8;
                    Util.ConvertIntToBitArray(channelNo, 16).CopyTo(bitCMD, offset);
                    offset += 16;
                }
                if (!string.IsNullOrEmpty(cipher))
                {
                    Util.ConvertIntToBitArray(0x05, 8).CopyTo(bitCMD, offset);
                    offset += 8;
                    // The length field holds the character count, and the ASCII bytes of the
                    // string follow it.
                    Util.ConvertIntToBitArray((uint)cipher.Length, 16).CopyTo(bitCMD, offset);
                    offset += 16;
                    byte[] tmp = Encoding.ASCII.GetBytes(cipher);
                    Util.ConvertByteArrayToBitArray(tmp).CopyTo(bitCMD, offset);
                    offset += (tmp.Length * 8);
                }
                if (!string.IsNullOrEmpty(serialNo))
                {
                    Util.ConvertIntToBitArray(0x06, 8).CopyTo(bitCMD, offset);
                    offset += 8;
                    Util.ConvertIntToBitArray((uint)serialNo.Length, 16).CopyTo(bitCMD, offset);
                    offset += 16;
                    byte[] tmp = Encoding.ASCII.GetBytes(serialNo);
                    Util.ConvertByteArrayToBitArray(tmp).CopyTo(bitCMD, offset);
                    offset += (tmp.Length * 8);
                }
                // The reboot timer is appended to every set, even at its uint.MaxValue default; a
                // set with only OnOff = 0 packs 8 + 16 + 40 = 64 bits, so w = 8.
                Util.ConvertIntToBitArray(0x10, 8).CopyTo(bitCMD, offset);
                offset += 8;
                Util.ConvertIntToBitArray(rebootTimer, 32).CopyTo(bitCMD, offset);
                offset += 32;

            }
            bool[] bitData = new bool[offset];
            Array.Copy(bitCMD, 0, bitData, 0, offset);
            cData = Util.ConvertBitArrayToByteArray(bitData);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            Dictionary<byte, string> errorCode = new Dictionary<byte, string>() { { 0x00, "Set successful" }, { 0x01, "Parameter error" } };
            // The first reply byte is the status; further bytes are parsed as tagged parameters
            // only when the reply is at least three bytes long.
            if (cData != null && cData.Length > 0)
            {
                this.RtCode = cData[0];

                if (errorCode.ContainsKey(RtCode))
                {
                    RtMsg = errorCode[RtCode];
                }
                if (cData.Length >= 3)//set parameter
                {
                    BitArray bitBuff = Util.ConvertByteArrayToBitArray(cData);
                    // Parsing starts after the status byte and stops once offset reaches the end
                    // of cData; each pass reads a one-byte tag, then the value width that tag
                    // implies.
                    int offset = 8;
                    while (offset / 8 < cData.Length)
                    {
                        byte type = (byte)Util.CalculateVal(ref bitBuff, ref offset, 8);
                        // An unknown tag consumes only its own byte, so the next byte is taken as
                        // the following tag.
                        switch (type)
                        {
                            case 0x01:
                                {
                                    onOff = (byte)Util.CalculateVal(ref bitBuff, ref offset, 8);
                                    break;
                                }

                            case 0x02:
                                {
                                    // Four bytes are read in order and joined with dots, the
                                    // reverse of how pack splits RemoteIp.
                                    remoteIp = ((byte)Util.CalculateVal(ref bitBuff, ref offset, 8)).ToString() + "." + ((byte)Util.CalculateVal(ref bitBuff, ref offset, 8)).ToString() + "." + ((byte)Util.CalculateVal(ref bitBuff, ref offset, 8)).ToString() + "." + ((byte)Util.CalculateVal(ref bitBuff, ref offset, 8)).ToString();
                                    break;
                                }
                            case 0x03:
                                {
                                    remotePort = (ushort)Util.CalculateVal(ref bitBuff, ref offset, 16);
                                    break;
                                }
                            case 0x04:
                                {
                                    channelNo = (ushort)Util.CalculateVal(ref bitBuff, ref offset, 16);
                                    break;
                                }
                            case 0x05:
                                {
                                    // Strings are read as a 16-bit length, then that many bytes
                                    // copied straight from cData at the current byte position,
                                    // after which offset moves past them; a zero length leaves
                                    // Cipher as it was.
                                    ushort len = (ushort)Util.CalculateVal(ref bitBuff, ref offset, 16);
                                    if (len > 0)
                                    {
                                        byte[] tmp = new byte[len];
                                        Array.Copy(cData, offset / 8, tmp, 0, len);
                                        cipher = Encoding.ASCII.GetString(tmp);
                                        offset += (8 * len);
                                    }

                                    break;
                                }
                            case 0x06:
                                {
                                    ushort len = (ushort)Util.CalculateVal(ref bitBuff, ref offset, 16);
                                    if (len > 0)
                                    {
                                        byte[] tmp = new byte[len];
                                        Array.Copy(cData, offset / 8, tmp, 0, len);
                                        serialNo = Encoding.ASCII.GetString(tmp);
                                        offset += (8 * len);
                                    }

                                    break;
                                }
                            case 0x10:
                                {
                                    // Tag 0x10 carries the 32-bit reboot time in milliseconds.
                                    rebootTimer = (uint)Util.CalculateVal(ref bitBuff, ref offset, 32);
                                    break;
                                }
                        }
                    }
                }

            }


        }
    }
}
