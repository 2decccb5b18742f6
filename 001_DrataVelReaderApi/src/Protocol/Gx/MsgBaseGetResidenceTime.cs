/*
 * Decodes the reply to message id 0xE1 into two global residence values and a per-antenna time
 * table. The constructor only sets the message type; the class adds no pack of its own. ackUnpack
 * walks cData as a run of records, each an 8-bit tag followed by a 16-bit value. It routes each
 * value by its tag into AntennaResidence, FrequencyPointResidence or DicAntTime.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using DrataVel.Reader.Api.Utils;



namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgBaseGetResidenceTime : Message
    {
        private UInt16 residenceTimeAnt;
        private UInt16 residenceTimeFre;
        /// <summary>
        /// Keys are antenna numbers 0x01 to 0x10. The table is rebuilt on each non-empty reply and
        /// stays null until the first one, unless it is assigned through DicAntTime.
        /// </summary>
        private Dictionary<byte, UInt16> antTimeSummitDic;

        public UInt16 AntennaResidence
        {
            get { return residenceTimeAnt; }
            set { residenceTimeAnt = value; }
        }

        public UInt16 FrequencyPointResidence
        {
            get { return residenceTimeFre; }
            set { residenceTimeFre = value; }
        }

        public Dictionary<byte, UInt16> DicAntTime
        {
            get { return antTimeSummitDic; }
            set { antTimeSummitDic = value; }
        }

        public MsgBaseGetResidenceTime()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = 0xE1;
                w = 0;
            }
            catch
            { }
        }

        public override void ackUnpack()
        {
            // A null or empty reply leaves every field, RtCode included, untouched.
            if ((null != cData) && (cData.Length != 0))
            {
                int index = 0;
                BitArray cDataBitArray = Util.ConvertByteArrayToBitArray(cData);
                antTimeSummitDic = new Dictionary<byte, UInt16>();
                // A do-while is fine here because cData has at least one byte. Each pass consumes
                // 24 bits, so a reply holding tags 0x01 and 0x11 is 6 bytes; index reaches 48, and
                // 48/8 = 6 ends the loop.
                do
                {
                    byte antID = (byte)Util.CalculateVal(ref cDataBitArray, ref index, 8);
                    switch (antID)
                    {
                        // Tags 0x01 and 0x02 overwrite the scalar fields. If a reply omits them,
                        // the values from earlier replies or setters remain.
                        case 0x01: residenceTimeAnt = (ushort)Util.CalculateVal(ref cDataBitArray, ref index, 16); break;
                        case 0x02: residenceTimeFre = (ushort)Util.CalculateVal(ref cDataBitArray, ref index, 16); break;
                        // Tags 0x11 through 0x20 map to the antenna key tag minus 0x10, for
                        // example 0x1a to 0x0a. The same tag appearing twice in one reply makes
                        // Dictionary.Add throw ArgumentException.
                        case 0x11: antTimeSummitDic.Add(0x01, (ushort)Util.CalculateVal(ref cDataBitArray, ref index, 16)); break;
                        case 0x12: antTimeSummitDic.Add(0x02, (ushort)Util.CalculateVal(ref cDataBitArray, ref index, 16)); break;
                        case 0x13: antTimeSummitDic.Add(0x03, (ushort)Util.CalculateVal(ref cDataBitArray, ref index, 16)); break;
                        case 0x14: antTimeSummitDic.Add(0x04, (ushort)Util.CalculateVal(ref cDataBitArray, ref index, 16)); break;
                        case 0x15: antTimeSummitDic.Add(0x05, (ushort)Util.CalculateVal(ref cDataBitArray, ref index, 16)); break;
                        case 0x16: antTimeSummitDic.Add(0x06, (ushort)Util.CalculateVal(ref cDataBitArray, ref index, 16)); break;
                        case 0x17: antTimeSummitDic.Add(0x07, (ushort)Util.CalculateVal(ref cDataBitArray, ref index, 16)); break;
                        case 0x18: antTimeSummitDic.Add(0x08, (ushort)Util.CalculateVal(ref cDataBitArray, ref index, 16)); break;
                        case 0x19: antTimeSummitDic.Add(0x09, (ushort)Util.CalculateVal(ref cDataBitArray, ref index, 16)); break;
                        case 0x1a: antTimeSummitDic.Add(0x0a, (ushort)Util.CalculateVal(ref cDataBitArray, ref index, 16)); break;
                        case 0x1b: antTimeSummitDic.Add(0x0b, (ushort)Util.CalculateVal(ref cDataBitArray, ref index, 16)); break;
                        case 0x1c: antTimeSummitDic.Add(0x0c, (ushort)Util.CalculateVal(ref cDataBitArray, ref index, 16)); break;
                        case 0x1d: antTimeSummitDic.Add(0x0d, (ushort)Util.CalculateVal(ref cDataBitArray, ref index, 16)); break;
                        case 0x1e: antTimeSummitDic.Add(0x0e, (ushort)Util.CalculateVal(ref cDataBitArray, ref index, 16)); break;
                        case 0x1f: antTimeSummitDic.Add(0x0f, (ushort)Util.CalculateVal(ref cDataBitArray, ref index, 16)); break;
                        case 0x20: antTimeSummitDic.Add(0x10, (ushort)Util.CalculateVal(ref cDataBitArray, ref index, 16)); break;
                        // An unknown tag's 16-bit value is skipped, as every tag here carries one.
                        default:
                            Util.CalculateVal(ref cDataBitArray, ref index, 16);
                            break;
                    }

                } while (index / 8 < cData.Length);
                // RtCode is set to 0x00 whenever a non-empty reply was parsed, because no byte of
                // the reply is read as a status.
                RtCode = 0x00;
            }
        }
    }
}
