/*
 * Decoders for log messages, each a Message subclass whose ackUnpack reads the received payload
 * cData field by field. Every decoder turns cData into a BitArray and calls Util.CalculateVal with
 * one shared bit cursor, so the order of the calls is the wire layout. Variable-length byte runs
 * are copied straight from cData at the cursor's byte offset, and the cursor is then moved past
 * them. Decoding only happens, and RtCode is only set to 0, when cData holds at least one byte;
 * otherwise the properties keep their defaults.
 */
using System;
using System.Text;
using System.Collections;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// Decodes a payload whose first byte is the upgrade result, exposed as UpResult.
    /// </summary>
    public class LogAppHttpUpgradeOver : Message
    {
        #region Attributes
        private Byte _Up_Result;
        #endregion

        #region Constructors
        public LogAppHttpUpgradeOver()
            : base()
        {
        }
        #endregion

        #region geter and seter medthod
        public Byte UpResult
        {
            get { return _Up_Result; }
            set { _Up_Result = value; }
        }

        
        #endregion

        #region Unpack and Pack medthod
        public override void pack()
        {
            
        }

        public override void ackUnpack()
        {
            if (cData != null && cData.Length != 0)
            {
                int _index = 0;
                BitArray _binaryData = Util.ConvertByteArrayToBitArray(cData);
                // Only 8 bits are read, so any further payload bytes are ignored.
                _Up_Result =(Byte)Util.CalculateVal(ref _binaryData, ref _index, 8);
                RtCode = 0;
            }
        }
        #endregion
    }

    /// <summary>
    /// Decodes a key event: a 16-bit code, a 16-bit value, then a 32-bit seconds count and a second
    /// 32-bit count that is scaled down by 1000 before being combined into TriggerTime.
    /// </summary>
    public class LogAppIoKey : Message
    {
        #region Attributes
        private ushort _Key_Code;
        private ushort _Key_Value;
        private DateTime _TriggerTime;
        #endregion

        #region Constructors
        public LogAppIoKey()
            : base()
        {
            // Defaults to the local time at construction, which TriggerTime keeps when the payload
            // is empty.
            _TriggerTime = System.DateTime.Now; 
        }
        #endregion

        #region geter and seter medthod
        public ushort KeyCode
        {
            get { return _Key_Code; }
            set { _Key_Code = value; }
        }

        public ushort KeyValue
        {
            get { return _Key_Value; }
            set { _Key_Value = value; }
        }

        public DateTime TriggerTime
        {
            get { return _TriggerTime; }
            set { _TriggerTime = value; }
        }
        #endregion

        #region Unpack and Pack medthod
        public override void pack()
        {
            
        }

        public override void ackUnpack()
        {
            if (cData != null && cData.Length != 0)
            {
                int _index = 0;
                BitArray _binaryData = Util.ConvertByteArrayToBitArray(cData);
                _Key_Code =(ushort)Util.CalculateVal(ref _binaryData, ref _index, 16);
                _Key_Value = (ushort)Util.CalculateVal(ref _binaryData, ref _index, 16);
                uint _time = (uint)Util.CalculateVal(ref _binaryData, ref _index, 32);
                // Integer division by 1000 keeps only whole milliseconds of this value for the
                // trigger time, zero-padded to three digits after the separator.
                uint _microSecond = (uint)Util.CalculateVal(ref _binaryData, ref _index, 32);

                // Seconds from the 1970 UTC epoch, turned into local time at that moment, so the
                // decoded time is local.
                DateTime _dstart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc); 
                // The seconds, a looked-up string piece and the three-digit millisecond text are
                // concatenated and parsed with Double.Parse as the seconds to add. For example,
                // _microSecond 7500 becomes 7 and is written as 007.
                _TriggerTime = _dstart.AddSeconds(Double.Parse(_time.ToString() + OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(2716) + (_microSecond / 1000).ToString("D3"))).ToLocalTime();
                RtCode = 0;
            }
        }
        #endregion
    }

    /// <summary>
    /// Decodes a channel status report: two state bytes, seven 32-bit counters, a two-part
    /// timestamp, post state, package interval and size, then a length-prefixed ASCII EPC.
    /// </summary>
    public class LogAppJdChannel : Message
    {
        #region Attributes
        private byte _ConnectServerState;
        private byte _DeviceState;
        private uint _PackageCount;
        private uint _GrCount;
        private uint _NrCount;
        private uint _MrCount;
        private uint _TsCount;
        private uint _TnCount;
        private uint _SerialNo;
        private DateTime _Timestamp;
        private byte _PostState;
        private ushort _PackageInterval; 
        private ushort _PackageSize; 
        private string _Epc;
        private string _Userdata;
        #endregion

        #region Constructors
        public LogAppJdChannel()
            : base()
        {
            // Starts as an empty string so Epc is not null when the report carries no EPC bytes or
            // the payload is empty.
            _Epc = "";
        }
        #endregion

        #region geter and seter medthod
        public byte ConnectServerState
        {
            get { return _ConnectServerState; }
            set { _ConnectServerState = value; }
        }

        public byte DeviceState
        {
            get { return _DeviceState; }
            set { _DeviceState = value; }
        }

        public uint PackageCount
        {
            get { return _PackageCount; }
            set { _PackageCount = value; }
        }

        public uint GrCount
        {
            get { return _GrCount; }
            set { _GrCount = value; }
        }

        public uint NrCount
        {
            get { return _NrCount; }
            set { _NrCount = value; }
        }

        public uint MrCount
        {
            get { return _MrCount; }
            set { _MrCount = value; }
        }

        public uint TsCount
        {
            get { return _TsCount; }
            set { _TsCount = value; }
        }

        public uint TnCount
        {
            get { return _TnCount; }
            set { _TnCount = value; }
        }

        public uint SerialNo
        {
            get { return _SerialNo; }
            set { _SerialNo = value; }
        }

        public DateTime Timestamp
        {
            get { return _Timestamp; }
            set { _Timestamp = value; }
        }

        public byte PostState
        {
            get { return _PostState; }
            set { _PostState = value; }
        }

        public ushort PackageInterval
        {
            get { return _PackageInterval; }
            set { _PackageInterval = value; }
        }

        public ushort PackageSize
        {
            get { return _PackageSize; }
            set { _PackageSize = value; }
        }

        public string Epc
        {
            get { return _Epc; }
            set { _Epc = value; }
        }

        public string Userdata
        {
            get { return _Userdata; }
            set { _Userdata = value; }
        }

        #endregion

        #region Unpack and Pack medthod
        public override void pack()
        {
            
        }

        public override void ackUnpack()
        {
            if (cData != null && cData.Length != 0)
            {
                int _index = 0;
                BitArray _binaryData = Util.ConvertByteArrayToBitArray(cData);
                // Fields are read in wire order; inserting or reordering a CalculateVal call
                // shifts every later field and the EPC byte offset.
                _ConnectServerState = (byte)Util.CalculateVal(ref _binaryData, ref _index, 8);
                _DeviceState = (byte)Util.CalculateVal(ref _binaryData, ref _index, 8);
                _PackageCount = (uint)Util.CalculateVal(ref _binaryData, ref _index, 32);
                _GrCount = (uint)Util.CalculateVal(ref _binaryData, ref _index, 32);
                _NrCount = (uint)Util.CalculateVal(ref _binaryData, ref _index, 32);
                _MrCount = (uint)Util.CalculateVal(ref _binaryData, ref _index, 32);
                _TsCount = (uint)Util.CalculateVal(ref _binaryData, ref _index, 32);
                _TnCount = (uint)Util.CalculateVal(ref _binaryData, ref _index, 32);
                _SerialNo = (uint)Util.CalculateVal(ref _binaryData, ref _index, 32);

                uint _second = (uint)Util.CalculateVal(ref _binaryData, ref _index, 32);
                uint _microSecond = (uint)Util.CalculateVal(ref _binaryData, ref _index, 32);

                DateTime _dstart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
                // Unlike LogAppIoKey, the sub-second count is divided by one million and added as
                // a fraction. For example, _second 10 and _microSecond 250000 add 10.25 seconds to
                // the epoch before conversion to local time.
                _Timestamp = _dstart.AddSeconds(_second + (_microSecond / 1000d / 1000d)).ToLocalTime();         

                _PostState = (byte)Util.CalculateVal(ref _binaryData, ref _index, 8);
                _PackageInterval = (ushort)Util.CalculateVal(ref _binaryData, ref _index, 16);
                _PackageSize =  (ushort)Util.CalculateVal(ref _binaryData, ref _index, 16);


                
                // Every field before this one is a whole number of bytes, so after reading the
                // length the cursor is at bit 360 and _index / 8 is byte 45 (2 + 28 + 8 + 1 + 2 +
                // 2 + 2).
                ushort epclen = (ushort)Util.CalculateVal(ref _binaryData, ref _index, 16);
                if (epclen > 0)
                {
                    byte[] epcdata = new byte[epclen];
                    // Copies from cData rather than from the bit array. Array.Copy throws if fewer
                    // than epclen bytes follow offset 45.
                    Array.Copy(cData, _index / 8, epcdata, 0, epclen);
                    _Epc = System.Text.Encoding.ASCII.GetString(epcdata);
                    // Moves the cursor past the EPC bytes so it stays in step with what has been
                    // consumed.
                    _index += 8 * epclen;
                }


                RtCode = 0;
            }
        }
        #endregion
    }

    /// <summary>
    /// Decodes an indexed data chunk: one index byte, a 16-bit length, then that many raw bytes
    /// into TransportData.
    /// </summary>
    public class LogAppNTransport : Message
    {
        #region Attributes
        private Byte _Index;
        private Byte[] _TransportData;
        #endregion

        #region Constructors
        public LogAppNTransport()
            : base()
        {
        }
        #endregion

        #region geter and seter medthod
        public Byte Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        public Byte[] TransportData
        {
            get { return _TransportData; }
            set { _TransportData = value; }
        }
        #endregion

        #region Unpack and Pack medthod
      

        public override void ackUnpack()
        {
            if (cData != null && cData.Length != 0)
            {
                int _index = 0;
                BitArray _binaryData = Util.ConvertByteArrayToBitArray(cData);
                _Index = (Byte)Util.CalculateVal(ref _binaryData, ref _index, 8);
                ushort _tmp = (ushort)Util.CalculateVal(ref _binaryData, ref _index, 16);
                // Allocated before the length check, so a zero length gives an empty array, while
                // an empty payload leaves TransportData null.
                _TransportData = new byte[_tmp];
                if (_tmp > 0)
                {
                    // The data starts at byte 3, after the 8-bit index and the 16-bit length.
                    // Array.Copy throws if the payload is shorter than the stated length.
                    Array.Copy(cData, _index / 8, _TransportData, 0, _tmp);
                    _index += 8 * _tmp; ;
                }
                RtCode = 0;
            }
        }
        #endregion
    }
}
