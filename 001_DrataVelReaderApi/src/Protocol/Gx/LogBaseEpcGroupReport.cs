/*
 * Decodes a per-EPC group statistics report into plain properties. ackUnpack walks the inherited
 * cData buffer with one bit cursor: a 16-bit EPC byte length, the EPC bytes, a 16-bit PC value,
 * then a run of records, each a one-byte type code followed by a value whose width depends on that
 * code. Each record overwrites the field it targets, and nothing is cleared before decoding, so
 * any field a report leaves out keeps whatever the instance held before. If the same code appears
 * twice, the later record wins. pack writes nothing, so an instance gets its values from ackUnpack
 * once cData is filled, or through the setters.
 */
#region  using.
using DrataVel;
using System;
using System.Collections;
using System.Globalization;

using DrataVel.Reader.Api.Utils;
#endregion

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Read Tag Message
    /// EPC base query single tag group statistics( GROUP BY EPC)
    /// </summary>
    public   class LogBaseEpcGroupReport:Message
    {
        #region ReadTag Members

        /// <summary>
        /// Hex text of BEpc as built by Util.ConvertByteArrayToHexString. It is set only when the
        /// leading EPC length is above zero; a zero length leaves both this and BEpc as they were.
        /// </summary>
        private string epc;
        public string Epc
        {
            get { return epc; }
            set { epc = value; }
        }

        /// <summary>
        /// Raw EPC bytes copied straight out of cData. The array length equals the 16-bit length
        /// that opens the report.
        /// </summary>
        private Byte[] bEpc;
        public Byte[] BEpc
        {
            get { return bEpc; }
            set { bEpc = value; }
        }

        /// <summary>
        /// The 16-bit value read right after the EPC bytes. It is read whenever cData is not empty,
        /// even when the EPC length is zero.
        /// </summary>
        private UInt16 pc;
        public UInt16 Pc
        {
            get { return pc; }
            set { pc = value; }
        }

        private Byte antId;
        public Byte AntId
        {
            get { return antId; }
            set { antId = value; }
        }

        /// <summary>
        /// One raw byte taken from a type 0x01 record. No scaling or sign conversion is applied.
        /// </summary>
        private Byte rssi;
        public Byte Rssi
        {
            get { return rssi; }
            set { rssi = value; }
        }

        /// <summary>
        /// One raw byte from a type 0x02 record. Its meaning is not decoded here.
        /// </summary>
        private Byte result;
        public Byte Result
        {
            get { return result; }
            set { result = value; }
        }

        /// <summary>
        /// Hex text of BTid. It is updated only when a type 0x03 record carries a nonzero length,
        /// so a zero-length record leaves any earlier text in place.
        /// </summary>
        private string tid;
        public string Tid
        {
            get { return tid; }
            set { tid = value; }
        }

        /// <summary>
        /// Replaced by a new array on every type 0x03 record, even an empty one. After a
        /// zero-length TID record this is an empty array while Tid may still hold older text.
        /// </summary>
        private Byte[] bTid;
        public Byte[] BTid
        {
            get { return bTid; }
            set { bTid = value; }
        }

        /// <summary>
        /// Userdata and BUser follow the same rules as Tid and BTid, but are filled from type 0x04
        /// records.
        /// </summary>
        private string userdata;
        public string Userdata
        {
            get { return userdata; }
            set { userdata = value; }
        }

        private Byte[] bUser;
        public Byte[] BUser
        {
            get { return bUser; }
            set { bUser = value; }
        }

        /// <summary>
        /// Reserved and BRes follow the same rules as Tid and BTid, but are filled from type 0x05
        /// records.
        /// </summary>
        private string reserved;
        public string Reserved
        {
            get { return reserved; }
            set { reserved = value; }
        }

        private Byte[] bRes;
        public Byte[] BRes
        {
            get { return bRes; }
            set { bRes = value; }
        }

        /// <summary>
        /// A single byte from a type 0x08 record. LastAntNo takes the same form from type 0x09.
        /// </summary>
        private Byte firstAntNo;
        public Byte FirstAntNo
        {
            get { return firstAntNo; }
            set { firstAntNo = value; }
        }

        private Byte lastAntNo;
        public Byte LastAntNo
        {
            get { return lastAntNo; }
            set { lastAntNo = value; }
        }

        /// <summary>
        /// Local time text in the form yyyyMMddHHmmss.fff, built from a type 0x06 record. It stays
        /// null until such a record parses. LastTime is built the same way from type 0x07.
        /// </summary>
        private string firstTime;
        public string FirstTime
        {
            get { return firstTime; }
            set { firstTime = value; }
        }

        private string lastTime;
        public string LastTime
        {
            get { return lastTime; }
            set { lastTime = value; }
        }

        /// <summary>
        /// Filled by a 32-bit read of a type 0x0A record. CycleTagTotalCount and TagIndex are read
        /// the same way, from 0x0B and 0x0C.
        /// </summary>
        private UInt32 cycleSerialNo;
        public UInt32 CycleSerialNo
        {
            get { return cycleSerialNo; }
            set { cycleSerialNo = value; }
        }

        private UInt32 cycleTagTotalCount;
        public UInt32 CycleTagTotalCount
        {
            get { return cycleTagTotalCount; }
            set { cycleTagTotalCount = value; }
        }

        private UInt32 tagIndex;
        public UInt32 TagIndex
        {
            get { return tagIndex; }
            set { tagIndex = value; }
        }

        /// <summary>
        /// Filled by a 32-bit read of the 0xFF record, which is read after its type byte like any
        /// other record.
        /// </summary>
        private UInt32 tagReadCountByCycle;
        public UInt32 TagReadCountByCycle
        {
            get { return tagReadCountByCycle; }
            set { tagReadCountByCycle = value; }
        }

        /// <summary>
        /// Each antenna count defaults to zero on a new instance. A report without the matching
        /// code leaves the count unchanged, so a reused instance can show a count from an earlier
        /// report.
        /// </summary>
        private UInt32 ant1;
        public UInt32 Ant1
        {
            get { return ant1; }
            set { ant1 = value; }
        }

        private UInt32 ant2;
        public UInt32 Ant2
        {
            get { return ant2; }
            set { ant2 = value; }
        }

        private UInt32 ant3;
        public UInt32 Ant3
        {
            get { return ant3; }
            set { ant3 = value; }
        }

        private UInt32 ant4;
        public UInt32 Ant4
        {
            get { return ant4; }
            set { ant4 = value; }
        }

        private UInt32 ant5;
        public UInt32 Ant5
        {
            get { return ant5; }
            set { ant5 = value; }
        }

        private UInt32 ant6;
        public UInt32 Ant6
        {
            get { return ant6; }
            set { ant6 = value; }
        }

        private UInt32 ant7;
        public UInt32 Ant7
        {
            get { return ant7; }
            set { ant7 = value; }
        }

        private UInt32 ant8;
        public UInt32 Ant8
        {
            get { return ant8; }
            set { ant8 = value; }
        }

        private UInt32 ant9;
        public UInt32 Ant9
        {
            get { return ant9; }
            set { ant9 = value; }
        }

        private UInt32 ant10;
        public UInt32 Ant10
        {
            get { return ant10; }
            set { ant10 = value; }
        }

        private UInt32 ant11;
        public UInt32 Ant11
        {
            get { return ant11; }
            set { ant11 = value; }
        }

        private UInt32 ant12;
        public UInt32 Ant12
        {
            get { return ant12; }
            set { ant12 = value; }
        }

        private UInt32 ant13;
        public UInt32 Ant13
        {
            get { return ant13; }
            set { ant13 = value; }
        }

        private UInt32 ant14;
        public UInt32 Ant14
        {
            get { return ant14; }
            set { ant14 = value; }
        }

        private UInt32 ant15;
        public UInt32 Ant15
        {
            get { return ant15; }
            set { ant15 = value; }
        }

        private UInt32 ant16;
        public UInt32 Ant16
        {
            get { return ant16; }
            set { ant16 = value; }
        }
        private UInt32 ant17;
        public UInt32 Ant17
        {
            get { return ant17; }
            set { ant17 = value; }
        }

        private UInt32 ant18;
        public UInt32 Ant18
        {
            get { return ant18; }
            set { ant18 = value; }
        }

        private UInt32 ant19;
        public UInt32 Ant19
        {
            get { return ant19; }
            set { ant19 = value; }
        }

        private UInt32 ant20;
        public UInt32 Ant20
        {
            get { return ant20; }
            set { ant20 = value; }
        }

        private UInt32 ant21;
        public UInt32 Ant21
        {
            get { return ant21; }
            set { ant21 = value; }
        }

        private UInt32 ant22;
        public UInt32 Ant22
        {
            get { return ant22; }
            set { ant22 = value; }
        }

        private UInt32 ant23;
        public UInt32 Ant23
        {
            get { return ant23; }
            set { ant23 = value; }
        }

        private UInt32 ant24;
        public UInt32 Ant24
        {
            get { return ant24; }
            set { ant24 = value; }
        }

        private UInt32 ant25;
        public UInt32 Ant25
        {
            get { return ant25; }
            set { ant25 = value; }
        }

        private UInt32 ant26;
        public UInt32 Ant26
        {
            get { return ant26; }
            set { ant26 = value; }
        }

        private UInt32 ant27;
        public UInt32 Ant27
        {
            get { return ant27; }
            set { ant27 = value; }
        }

        private UInt32 ant28;
        public UInt32 Ant28
        {
            get { return ant28; }
            set { ant28 = value; }
        }

        private UInt32 ant29;
        public UInt32 Ant29
        {
            get { return ant29; }
            set { ant29 = value; }
        }

        private UInt32 ant30;
        public UInt32 Ant30
        {
            get { return ant30; }
            set { ant30 = value; }
        }

        private UInt32 ant31;
        public UInt32 Ant31
        {
            get { return ant31; }
            set { ant31 = value; }
        }

        private UInt32 ant32;
        public UInt32 Ant32
        {
            get { return ant32; }
            set { ant32 = value; }
        }

        #endregion

        /// <summary>
        /// Leaves every field at its default: null strings and arrays, and zero numbers. Any field
        /// a report omits reads as null or zero after the first decode.
        /// </summary>
        public LogBaseEpcGroupReport()
        {
        }

        /// <summary>
        /// Builds no outgoing bytes. Instances of this class are filled by ackUnpack, not sent.
        /// </summary>
        public override void pack()
        {
        }

        /// <summary>
        /// Expects cData to hold the report body, starting at the EPC length. If cData is null or
        /// empty, the method returns and every field stays as it was. The cursor counts bits, so
        /// byte offsets for Array.Copy are cursor / 8, and skipping n copied bytes adds 8 * n.
        /// </summary>
        public override void ackUnpack()
        {
            if (cData != null && cData.Length > 0)
            {
                int cursor = 0;
                // Bit view of cData that CalculateVal reads from. cursor indexes bits in it, and
                // each CalculateVal call moves cursor forward by the width asked for, which lets
                // the loop below end.
                BitArray tBits = Util.ConvertByteArrayToBitArray(cData);
                //tag数据的长度
                UInt16 nlen = (UInt16)Util.CalculateVal(ref tBits, ref cursor, 16);
                // With a zero length no bytes are skipped, and the PC read starts right after the
                // length field, at bit 16. With a length of 4, the EPC occupies bytes 2 to 5 and
                // the PC starts at byte 6, which is cursor 48.
                if (nlen > 0)
                {
                    bEpc = new Byte[nlen];
                    // The copy starts at the byte the cursor points to. The declared length must
                    // fit in the rest of cData, or Array.Copy throws and no later field is
                    // decoded.
                    Array.Copy(cData, cursor / 8, bEpc, 0, nlen);
                    epc = Util.ConvertByteArrayToHexString(bEpc);
                    // Array.Copy does not move the bit cursor, so it is moved by hand past the
                    // bytes just copied. Without this step, the PC would be read from inside the
                    // EPC.
                    cursor += 8 * nlen;
                }
                //PC值
                pc = (UInt16)Util.CalculateVal(ref tBits, ref cursor, 16);
                // Runs until the cursor reaches the end of cData, measured in whole bytes. A
                // record is started whenever at least one byte remains, so the report is expected
                // to end exactly where a record ends.
                while (cursor / 8 < cData.Length)
                {
                    // Each record starts with this one-byte code, and the switch picks how much to
                    // read after it. 0x01, 0x02, 0x08 and 0x09 read 8 bits. 0x03 to 0x05 read a
                    // 16-bit count plus that many bytes. 0x06 and 0x07 read 64 bits. 0x0A to 0x0C,
                    // 0xFF and 0x20 to 0x3F read 32 bits.
                    Byte type = (Byte)Util.CalculateVal(ref tBits, ref cursor, 8);
                    // Type codes with no case here (0x40 to 0xFE) read no value, so the next byte
                    // is taken as the next type code. The 0x0D to 0x1F cases do the same. A report
                    // that carries a value under any of these codes would shift every field that
                    // follows it.
                    switch (type)
                    {
                        case 0x01://rssi
                            rssi = (Byte)Util.CalculateVal(ref tBits, ref cursor, 8);
                            break;
                        case 0x02://命令执行结果
                            result = (Byte)Util.CalculateVal(ref tBits, ref cursor, 8);
                            break;
                        case 0x03://Tid内容
                            // A TID record is a 16-bit byte count followed by that many bytes. For
                            // example, a count of 12 copies 12 bytes and leaves the cursor 16 + 96
                            // bits past the end of the type byte.
                            UInt16 tidnlen = (UInt16)Util.CalculateVal(ref tBits, ref cursor, 16);
                            bTid = new Byte[tidnlen];
                            if (tidnlen > 0)
                            {
                                Array.Copy(cData, cursor / 8, bTid, 0, tidnlen);
                                tid = Util.ConvertByteArrayToHexString(bTid);
                                cursor += 8 * tidnlen;
                            }
                            break;
                        // User data uses the same count-then-bytes layout as the TID record, with
                        // the same need for the count to fit in what remains of cData.
                        case 0x04://用户数据内容
                            UInt16 userndatalen = (UInt16)Util.CalculateVal(ref tBits, ref cursor, 16);
                            bUser = new Byte[userndatalen];
                            if (userndatalen > 0)
                            {
                                Array.Copy(cData, cursor / 8, bUser, 0, userndatalen);
                                userdata = Util.ConvertByteArrayToHexString(bUser);
                                cursor += 8 * userndatalen;
                            }
                            break;
                        // Reserved data also uses the count-then-bytes layout. Its hex text goes
                        // to Reserved, and the raw bytes go to BRes.
                        case 0x05://保留数据内容
                            UInt16 resndatalen = (UInt16)Util.CalculateVal(ref tBits, ref cursor, 16);
                            bRes = new Byte[resndatalen];
                            if (resndatalen > 0)
                            {
                                Array.Copy(cData, cursor / 8, bRes, 0, resndatalen);
                                reserved = Util.ConvertByteArrayToHexString(bRes);
                                cursor += 8 * resndatalen;
                            }
                            break;
                        case 0x06://时间（第一次）
                            // The value is two 32-bit numbers: whole seconds, then a number whose
                            // thousandths become the fraction. Inputs 10 and 123456 give the text
                            // 10.123, and 10 and 5000 give 10.005 because D3 pads to three digits.
                            // A second number of 1000000 or more gives four or more fraction
                            // digits; for example, 10 and 1234567 give 10.1234.
                            double tall = -1;
                            string tsec = ((UInt32)Util.CalculateVal(ref tBits,
                                ref cursor, 32)).ToString() +
                                "." + ((UInt32)(Util.CalculateVal(ref tBits,
                                ref cursor, 32) /1000)).ToString("D3");
                            tall = -1;
                            // InvariantCulture keeps '.' as the decimal point whatever the current
                            // culture is. FirstTime is assigned only when the parse succeeds.
                            if (double.TryParse(tsec, NumberStyles.Float, CultureInfo.InvariantCulture, out tall))
                            {                               
                                // Seconds from the 1970 UTC epoch, turned into local time at that
                                // moment, so daylight saving time is applied.
                                DateTime dateNow = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                                dateNow = dateNow.AddSeconds(tall).ToLocalTime();
                                // The stored text is local wall-clock time with no separators
                                // except the dot before the millisecond digits. Callers that
                                // compare FirstTime with LastTime as strings rely on this
                                // fixed-width layout.
                                firstTime = dateNow.ToString("yyyyMMddHHmmss.fff");                          
                            }
                            break;
                        case 0x07:
                            {
                                // Decoded exactly like the type 0x06 record, but stored in
                                // LastTime. Any change to the time layout in one of these two
                                // cases needs the same change in the other.
                                double tall1 = -1;
                                string tsec1 = ((UInt32)Util.CalculateVal(ref tBits,
                                    ref cursor, 32)).ToString() +
                                    "." + ((UInt32)(Util.CalculateVal(ref tBits,
                                    ref cursor, 32) / 1000)).ToString("D3");
                                tall1 = -1;
                                if (double.TryParse(tsec1, NumberStyles.Float, CultureInfo.InvariantCulture, out tall1))
                                {
                                    DateTime dateNow = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                                    dateNow = dateNow.AddSeconds(tall1).ToLocalTime();
                                    lastTime = dateNow.ToString("yyyyMMddHHmmss.fff");                                  
                                }

                            }
                            break;
                        case 0x08://首配置天线号
                            firstAntNo = (Byte)Util.CalculateVal(ref tBits, ref cursor, 8);
                            break;
                        case 0x09://末配置天线号
                            lastAntNo = (Byte)Util.CalculateVal(ref tBits, ref cursor, 8);
                            break;
                        case 0x0A://轮次序号
                            // Cycle number, cycle total and tag index are stored as received. They
                            // are not checked against one another, so TagIndex can exceed
                            // CycleTagTotalCount if the report says so.
                            cycleSerialNo = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x0B://轮内标签总计数
                            cycleTagTotalCount = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x0C:// 标签序号
                            tagIndex = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        // 0xFF is read as a 32-bit value, unlike the 0x40 to 0xFE range, which
                        // reads no value at all.
                        case 0xFF://累积统计本标签号的统计次数
                            tagReadCountByCycle = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        // Codes 0x0D to 0x1F are matched here, but each one reads nothing after
                        // its type byte.
                        case 0x0D://保留
                            break;
                        case 0x0E://保留  1
                            break;
                        case 0x0F://保留  2
                            break;
                        case 0x10://保留  3
                            break;
                        case 0x11://保留  4
                            break;
                        case 0x12://保留  5
                            break;
                        case 0x13://保留  6
                            break;
                        case 0x14://保留  7
                            break;
                        case 0x15://保留  8
                            break;
                        case 0x16://保留  9
                            break;
                        case 0x17://保保留  10
                            break;
                        case 0x18:// 保留  11
                            break;
                        case 0x19://保留  12
                            break;
                        case 0x1A://保留  13
                            break;
                        case 0x1B://保留  14
                            break;
                        case 0x1C://保留  15
                            break;
                        case 0x1D:
                            break;
                        case 0x1E:
                            break;
                        case 0x1F://保留  16
                            break;
                        case 0x20://累积统计属于本天线读取的标签数
                            // Codes 0x20 to 0x3F map in order to ant1 to ant32, each a 32-bit
                            // count.
                            ant1 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x21://累积统计属于本天线读取的标签数
                            ant2 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x22://累积统计属于本天线读取的标签数
                            ant3 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x23://累积统计属于本天线读取的标签数
                            ant4 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x24://累积统计属于本天线读取的标签数
                            ant5 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x25://累积统计属于本天线读取的标签数
                            ant6 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x26://累积统计属于本天线读取的标签数
                            ant7 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x27://累积统计属于本天线读取的标签数
                            ant8 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x28://累积统计属于本天线读取的标签数
                            ant9 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x29://累积统计属于本天线读取的标签数
                            ant10 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x2A://累积统计属于本天线读取的标签数
                            ant11 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x2B://累积统计属于本天线读取的标签数
                            ant12 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x2C://累积统计属于本天线读取的标签数
                            ant13 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x2D://累积统计属于本天线读取的标签数
                            ant14 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x2E://累积统计属于本天线读取的标签数
                            ant15 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x2F://累积统计属于本天线读取的标签数
                            ant16 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x30://累积统计属于本天线读取的标签数
                            ant17 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x31://累积统计属于本天线读取的标签数
                            ant18 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x32://累积统计属于本天线读取的标签数
                            ant19 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x33://累积统计属于本天线读取的标签数
                            ant20 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x34://累积统计属于本天线读取的标签数
                            ant21 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x35://累积统计属于本天线读取的标签数
                            ant22 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x36://累积统计属于本天线读取的标签数
                            ant23 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x37://累积统计属于本天线读取的标签数
                            ant24 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x38://累积统计属于本天线读取的标签数
                            ant25 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x39://累积统计属于本天线读取的标签数
                            ant26 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x3A://累积统计属于本天线读取的标签数
                            ant27 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x3B://累积统计属于本天线读取的标签数
                            ant28 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x3C://累积统计属于本天线读取的标签数
                            ant29 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x3D://累积统计属于本天线读取的标签数
                            ant30 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x3E://累积统计属于本天线读取的标签数
                            ant31 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;
                        case 0x3F://累积统计属于本天线读取的标签数
                            // Ant32 is filled from 0x3F, the highest code in the antenna-count
                            // range.
                            ant32 = (UInt32)Util.CalculateVal(ref tBits, ref cursor, 32);
                            break;

                    }
                }
            }
        }
    }
}
