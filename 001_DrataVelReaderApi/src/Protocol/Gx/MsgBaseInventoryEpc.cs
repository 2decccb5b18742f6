/*
 * Builds the payload of a base inventory command (message id 16) and reads its one-byte reply.
 * Callers set the properties, then call pack(), which writes the payload in order into a bit
 * buffer. The payload starts with a 32-bit antenna field and an 8-bit inventory mode. Each
 * optional parameter follows, prefixed by an 8-bit id and written only when its setting differs
 * from its "not set" marker: null, empty, 0 or 255 depending on the field. The used bits become
 * cData, and w is set to their byte count. ackUnpack() turns a single reply byte into RtCode and,
 * for known codes, RtMsg.
 */
using System;
using System.Collections.Generic;

using DrataVel.Reader.Api.Utils;
namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class MsgBaseInventoryEpc : Message
    {

        /// <summary>
        /// Packed as the first 32 bits of every payload, with no id byte in front.
        /// </summary>
        private uint uiAntennaEnable;

        public uint AntennaEnable
        {
            get { return uiAntennaEnable; }
            set { uiAntennaEnable = value; }
        }
        /// <summary>
        /// Packed as the 8 bits right after the antenna field, also without an id byte.
        /// </summary>
        private byte uiInventoryMode;

        public byte InventoryMode
        {
            get { return uiInventoryMode; }
            set { uiInventoryMode = value; }
        }

        /// <summary>
        /// When set, packed last under id 48 with a 16-bit length prefix, after every other
        /// optional parameter.
        /// </summary>
        private ParamEpcFilterPre _FilterPre  ;
        public ParamEpcFilterPre FilterPre
        {
            get { return _FilterPre; }
            set { _FilterPre = value; }
        }

        /// <summary>
        /// When set, packed first among the optional parameters under id 1, followed by a 16-bit
        /// byte count and the bytes from toBytes().
        /// </summary>
        private ParamEpcFilter _Filter;

        public ParamEpcFilter Filter
        {
            get { return _Filter; }
            set { _Filter = value; }
        }

        /// <summary>
        /// Ids 2, 3 and 4 (ReadTid, ReadUserdata, ReadReserved) carry their toBytes() output with
        /// no length field between the id and the bytes.
        /// </summary>
        private ParamEpcReadTid _ReadTid;

        public ParamEpcReadTid ReadTid
        {
            get { return _ReadTid; }
            set { _ReadTid = value; }
        }

        private ParamEpcReadUserdata _ReadUserdata;

        public ParamEpcReadUserdata ReadUserdata
        {
            get { return _ReadUserdata; }
            set { _ReadUserdata = value; }
        }

        private ParamEpcReadReserved _ReadReserved;

        public ParamEpcReadReserved ReadReserved
        {
            get { return _ReadReserved; }
            set { _ReadReserved = value; }
        }

        /// <summary>
        /// Parsed from hex on every pack() call, not when set, so a bad string only fails at pack
        /// time; sent under id 5 with no length field.
        /// </summary>
        private string hexPassword;
        public string HexPassword
        {
            get { return hexPassword; }
            set { hexPassword = value; }
        }

        /// <summary>
        /// Packed under id 9 after the single-byte flags for ids 6 to 8.
        /// </summary>
        private ParamEpcBlock _EpcBlock;

        public ParamEpcBlock EpcBlock
        {
            get { return _EpcBlock; }
            set { _EpcBlock = value; }
        }

        /// <summary>
        /// The constructor sets this to 255, and pack() sends id 6 only when it equals exactly 1.
        /// Any other value, 0 or 2 for example, is left out.
        /// </summary>
        private byte mivVersion;

        public byte MonzaQtPeek
        {
            get { return mivVersion; }
            set { mivVersion = value; }
        }

        /// <summary>
        /// As with MonzaQtPeek, id 7 is sent only for the value 1; the constructor default is 255.
        /// </summary>
        private byte taganaB;

        public byte MagnusS3
        {
            get { return taganaB; }
            set { taganaB = value; }
        }

        /// <summary>
        /// Sent under id 8 only when equal to 1; the constructor default is 255.
        /// </summary>
        private byte emSensor;

        public byte EmSensor
        {
            get { return emSensor; }
            set { emSensor = value; }
        }

        /// <summary>
        /// Sent under id 18 for any value except 255, so 0 is a value that gets sent.
        /// </summary>
        private byte ctesiusMode;

        public byte CtesiusMode
        {
            get { return ctesiusMode; }
            set { ctesiusMode = value; }
        }

        /// <summary>
        /// Uses 0 as "not set": any non-zero value is sent under id 19.
        /// </summary>
        private byte xorMode;

        public byte Xor
        {
            get { return xorMode; }
            set { xorMode = value; }
        }

        /// <summary>
        /// Uses 0 as "not set": any non-zero value is sent under id 20.
        /// </summary>
        private byte desMode;

        public byte DesEcb
        {
            get { return desMode; }
            set { desMode = value; }
        }

        /// <summary>
        /// FastId and TagFoucs share parameter 10, which carries both bytes whenever either one is
        /// non-zero. For example, FastId=1 and TagFoucs=0 packs the bytes 10, 1, 0.
        /// </summary>
        private byte fastId;

        public byte FastId
        {
            get { return fastId; }
            set { fastId = value; }
        }

        private byte autoFocus;

        public byte TagFoucs
        {
            get { return autoFocus; }
            set { autoFocus = value; }
        }

        /// <summary>
        /// 255 (the constructor default) leaves parameter 21 out entirely. Any other value sends
        /// WriteStart and, if present, BwriteData with it.
        /// </summary>
        private byte writeArea;

        public byte WriteArea
        {
            get { return writeArea; }
            set { writeArea = value; }
        }

        /// <summary>
        /// Packed as 16 bits inside parameter 21, and only when WriteArea is not 255; its 0xFFFF
        /// default is otherwise unused.
        /// </summary>
        private ushort writeStart;

        public ushort WriteStart
        {
            get { return writeStart; }
            set { writeStart = value; }
        }

        private string hexWriteData;

        public string HexWriteData
        {
            get { return hexWriteData; }
            set
            {
                hexWriteData = value;
                if (!string.IsNullOrEmpty(hexWriteData))
                {
                    // The parsed bytes, not this string, are what pack sends. A null or empty
                    // string leaves the previous BwriteData in place, and one that fails to
                    // parse throws.
                    bwriteData = Util.ConvertHexStringToByteArray(hexWriteData);
                }
            }
        }

        /// <summary>
        /// The data that pack() actually writes for parameter 21. Assigning it directly bypasses
        /// HexWriteData, so the two can disagree.
        /// </summary>
        private byte[] bwriteData;

        public byte[] BwriteData
        {
            get { return bwriteData; }
            set { bwriteData = value; }
        }

        private byte rflMode;

        /// <summary>
        /// Sent under id 22 for any value except the 255 set by the constructor.
        /// </summary>
        public byte QuanrayMode
        {
            get { return rflMode; }
            set { rflMode = value; }
        }

        /// <summary>
        /// Backs Timeout and is packed as a full 32-bit value under id 23, unlike the single-byte
        /// options.
        /// </summary>
        private uint uiWindow;

        public uint Timeout
        {
            get { return uiWindow; }
            set { uiWindow = value; }
        }

        /// <summary>
        /// Sent under id 32 when non-zero.
        /// </summary>
        private byte epc2v2Authen;

        public byte Epc_2v2_authenticate
        {
            get { return epc2v2Authen; }
            set { epc2v2Authen = value; }
        }

        /// <summary>
        /// Sent under id 24 when non-zero.
        /// </summary>
        private byte npfMutiFilter;

        public byte EnableMutiFilter
        {
            get { return npfMutiFilter; }
            set { npfMutiFilter = value; }
        }

        /// <summary>
        /// Ids 33, 35, 36 and 39 (ChipQiTest, NfkTEMP, Nvm2d2021, NxpEasAlarm) all treat 255 as
        /// "not set", and the constructor gives each that value.
        /// </summary>
        private byte chipQi;

        public byte ChipQiTest
        {
            get { return chipQi; }
            set { chipQi = value; }
        }

        private byte nfkTemp;

        public byte NfkTEMP
        {
            get { return nfkTemp; }
            set { nfkTemp = value; }
        }

        private byte nvm2d2021;

        public byte Nvm2d2021
        {
            get { return nvm2d2021; }
            set { nvm2d2021 = value; }
        }

        /// <summary>
        /// Starts at 0xFF here and is set to 255 again in the constructor, so the EAS parameter is
        /// off by default either way.
        /// </summary>
        private byte _NxpEasAlarm = 0xFF;

        public byte NxpEasAlarm
        {
            get { return _NxpEasAlarm; }
            set { _NxpEasAlarm = value; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MsgBaseInventoryEpc()
        {
            // These 255 values (and 0xFFFF for writeStart) are the "not set" markers that pack()
            // tests. Fields not listed here start at 0, and for those 0 means "not set".
            mivVersion = 255;
            taganaB = 255;
            emSensor = 255;
            ctesiusMode = 255;
            writeArea = 255;
            writeStart = 0xFFFF;
            rflMode = 255;
            chipQi = 255;
            nfkTemp = 255;
            nvm2d2021 = 255;
            _NxpEasAlarm = 255;

            // Any exception from building the message type is caught and ignored, leaving msgType
            // possibly unset.
            try
            {
                this.msgType = new MsgType();
                // A base command, message id 16.
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                this.msgType.msgId = 16;

                // No payload yet; pack() sets w to the real byte count.
                this.w = 0;
            }
            catch (Exception)
            {
            }

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void pack()
        {
            // Sized for the largest payload, BUFFER_SIZE bytes. If the parameters add up to more,
            // a CopyTo call throws ArgumentException because the destination is too short.
            bool[] mybit = new bool[8 * Message.BUFFER_SIZE];
            // Running bit offset. Every write is followed by advancing it by the same number of
            // bits, so later fields land right after earlier ones.
            int index = 0;

            //Antennas
            Util.ConvertIntToBitArray(uiAntennaEnable, 32).CopyTo(mybit, index);
            index += 32;

            //InventoryMode
            Util.ConvertIntToBitArray(uiInventoryMode, 8).CopyTo(mybit, index);
            index += 8;

            // Reused by each optional parameter that is serialized from an object or a hex string.
            byte[] paramBytes;
            if (Filter != null)
            {
                Util.ConvertIntToBitArray(1, 8).CopyTo(mybit, index);
                index += 8;
                paramBytes = Filter.toBytes();
                // Length of the filter bytes that follow, in bytes, not bits. For example, 5
                // filter bytes give a length of 5 and advance index by 16 + 40.
                Util.ConvertIntToBitArray((uint)paramBytes.Length, 16).CopyTo(mybit, index);
                index += 16;
                Util.ConvertByteArrayToBitArray(paramBytes).CopyTo(mybit, index);
                index += 8 * paramBytes.Length;
            }

            if (ReadTid != null)
            {
                Util.ConvertIntToBitArray(2, 8).CopyTo(mybit, index);
                index += 8;
                paramBytes = ReadTid.toBytes();
                Util.ConvertByteArrayToBitArray(paramBytes).CopyTo(mybit, index);
                index += 8 * paramBytes.Length;
            }

            if (ReadUserdata != null)
            {
                Util.ConvertIntToBitArray(3, 8).CopyTo(mybit, index);
                index += 8;
                paramBytes = ReadUserdata.toBytes();
                Util.ConvertByteArrayToBitArray(paramBytes).CopyTo(mybit, index);
                index += 8 * paramBytes.Length;
            }

            if (ReadReserved != null)
            {
                Util.ConvertIntToBitArray(4, 8).CopyTo(mybit, index);
                index += 8;
                paramBytes = ReadReserved.toBytes();
                Util.ConvertByteArrayToBitArray(paramBytes).CopyTo(mybit, index);
                index += 8 * paramBytes.Length;
            }

            if (!string.IsNullOrEmpty(HexPassword))
            {
                Util.ConvertIntToBitArray(5, 8).CopyTo(mybit, index);
                index += 8;
                paramBytes = Util.ConvertHexStringToByteArray(HexPassword);
                Util.ConvertByteArrayToBitArray(paramBytes).CopyTo(mybit, index);
                index += 8 * paramBytes.Length;
            }

            // The value written here is always 1, because the condition only lets 1 through.
            if (mivVersion == 1) //default not use
            {
                Util.ConvertIntToBitArray(6, 8).CopyTo(mybit, index);
                index += 8;
                Util.ConvertIntToBitArray(mivVersion, 8).CopyTo(mybit, index);
                index += 8;
            }

            if (taganaB == 1)
            {
                Util.ConvertIntToBitArray(7, 8).CopyTo(mybit, index);
                index += 8;
                Util.ConvertIntToBitArray(taganaB, 8).CopyTo(mybit, index);
                index += 8;
            }

            if (emSensor == 1)
            {
                Util.ConvertIntToBitArray(8, 8).CopyTo(mybit, index);
                index += 8;
                Util.ConvertIntToBitArray(emSensor, 8).CopyTo(mybit, index);
                index += 8;
            }

            if (EpcBlock != null)
            {
                Util.ConvertIntToBitArray(9, 8).CopyTo(mybit, index);
                index += 8;
                paramBytes = EpcBlock.toBytes();
                Util.ConvertByteArrayToBitArray(paramBytes).CopyTo(mybit, index);
                index += 8 * paramBytes.Length;
            }

            // Either flag being non-zero sends both, so a zero flag can still appear in the
            // payload.
            if (fastId != 0 || autoFocus != 0)
            {
                Util.ConvertIntToBitArray(10, 8).CopyTo(mybit, index);
                index += 8;
                Util.ConvertIntToBitArray(fastId, 8).CopyTo(mybit, index);
                index += 8;
                Util.ConvertIntToBitArray(autoFocus, 8).CopyTo(mybit, index);
                index += 8;
            }

            // Unlike the 0-marker fields above, this and the later 255-marker fields send 0 as a
            // real value.
            if (ctesiusMode != 255)
            {
                Util.ConvertIntToBitArray(18, 8).CopyTo(mybit, index);
                index += 8;
                Util.ConvertIntToBitArray(ctesiusMode, 8).CopyTo(mybit, index);
                index += 8;
            }

            if (xorMode != 0)
            {
                Util.ConvertIntToBitArray(19, 8).CopyTo(mybit, index);
                index += 8;
                Util.ConvertIntToBitArray(xorMode, 8).CopyTo(mybit, index);
                index += 8;
            }

            if (desMode != 0)
            {
                Util.ConvertIntToBitArray(20, 8).CopyTo(mybit, index);
                index += 8;
                Util.ConvertIntToBitArray(desMode, 8).CopyTo(mybit, index);
                index += 8;
            }

            // Layout: id 21, a 16-bit length, the 8-bit area, the 16-bit start address, then the
            // data bytes.
            if (255 != writeArea)
            {
                Util.ConvertIntToBitArray(21, 8).CopyTo(mybit, index);
                index += 8;
                ushort len = 0;
                // The length counts the area byte, the two start-address bytes and the data. For
                // example, 4 data bytes give len = 3 + 4 = 7.
                if (bwriteData != null && bwriteData.Length != 0)
                {
                    len = (ushort)(3 + bwriteData.Length);
                }
                Util.ConvertIntToBitArray(len, 16).CopyTo(mybit, index);
                index += 16;
                Util.ConvertIntToBitArray(writeArea, 8).CopyTo(mybit, index);
                index += 8;
                Util.ConvertIntToBitArray(writeStart, 16).CopyTo(mybit, index);
                index += 16;
                if (bwriteData != null && bwriteData.Length != 0)
                {
                    Util.ConvertByteArrayToBitArray(bwriteData).CopyTo(mybit, index);
                    index += 8 * bwriteData.Length;
                }
            }

            if (255 != rflMode)
            {
                Util.ConvertIntToBitArray(22, 8).CopyTo(mybit, index);
                index += 8;
                Util.ConvertIntToBitArray(rflMode, 8).CopyTo(mybit, index);
                index += 8;
            }

            /// 0可以不填
            if (0 != uiWindow)
            {
                Util.ConvertIntToBitArray(23, 8).CopyTo(mybit, index);
                index += 8;
                // A full 32 bits, so index advances by 32 here, not 8.
                Util.ConvertIntToBitArray(uiWindow, 32).CopyTo(mybit, index);
                index += 32;
            }

            //内置0不添加
            if (npfMutiFilter != 0)
            {
                Util.ConvertIntToBitArray(24, 8).CopyTo(mybit, index);
                index += 8;
                Util.ConvertIntToBitArray(npfMutiFilter, 8).CopyTo(mybit, index);
                index += 8;
            }

            /// 0可以不填
            /// 1 2v2验证，0不添加
            if (0 != epc2v2Authen)
            {
                // The wire id is 32 even though this is checked after id 24, so ids are not packed
                // in strictly increasing order.
                Util.ConvertIntToBitArray(32, 8).CopyTo(mybit, index);
                index += 8;
                Util.ConvertIntToBitArray(epc2v2Authen, 8).CopyTo(mybit, index);
                index += 8;
            }

            if (255 != chipQi)
            {
                Util.ConvertIntToBitArray(33, 8).CopyTo(mybit, index);
                index += 8;
                Util.ConvertIntToBitArray(chipQi, 8).CopyTo(mybit, index);
                index += 8;
            }

            if (255 != nfkTemp)
            {
                Util.ConvertIntToBitArray(35, 8).CopyTo(mybit, index);
                index += 8;
                Util.ConvertIntToBitArray(nfkTemp, 8).CopyTo(mybit, index);
                index += 8;
            }

            if (255 != nvm2d2021)
            {
                Util.ConvertIntToBitArray(36, 8).CopyTo(mybit, index);
                index += 8;
                Util.ConvertIntToBitArray(nvm2d2021, 8).CopyTo(mybit, index);
                index += 8;
            }

            if (255 != _NxpEasAlarm)
            {
                Util.ConvertIntToBitArray(39, 8).CopyTo(mybit, index);
                index += 8;
                Util.ConvertIntToBitArray(_NxpEasAlarm, 8).CopyTo(mybit, index);
                index += 8;
            }

            if (FilterPre != null)
            {
                // Like Filter, this carries a 16-bit length because its byte count varies.
                Util.ConvertIntToBitArray(48, 8).CopyTo(mybit, index);
                index += 8;
                paramBytes = FilterPre.toBytes();
                Util.ConvertIntToBitArray((uint)paramBytes.Length, 16).CopyTo(mybit, index);
                index += 16;
                Util.ConvertByteArrayToBitArray(paramBytes).CopyTo(mybit, index);
                index += 8 * paramBytes.Length;
            }
            // Trims the oversized buffer to the bits actually written before converting to bytes.
            // Every field is a multiple of 8 bits, so index is a whole number of bytes.
            bool[] Bit = new bool[index];

            Array.Copy(mybit, 0, Bit, 0, index);
            this.cData = Util.ConvertBitArrayToByteArray(Bit);

            // w must match cData's length after pack(). A payload with no optional parameters is 5
            // bytes: 4 for the antennas and 1 for the mode.
            this.w = this.cData.Length;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ackUnpack()
        {
            // Reply codes 0 to 6 map to their text. Other codes still set RtCode, but RtMsg keeps
            // whatever it held before.
            Dictionary<byte, string> dicErrInfo = new Dictionary<byte, string>()
            {
                { 0, ("Successful read/write operation")}, 
                { 1, ("Memory Overrun") }, 
                { 2, ("Memory Locked") }, 
                { 3, ("Insufficient Power") }, 
                { 4, ("Non-specific Tag-error") }, 
                { 5, ("No Tag Reply")}, 
                { 6, ("No Tag Found")} 
            };

            // Only a reply of exactly one byte is decoded. A null or longer cData leaves both
            // RtCode and RtMsg unchanged.
            if (this.cData != null && this.cData.Length == 1)
            {
                this.RtCode = this.cData[0];

                if (dicErrInfo.ContainsKey(this.RtCode))
                {
                    this.RtMsg = dicErrInfo[this.RtCode];
                }
            }
        }
    }
}
