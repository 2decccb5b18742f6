/*
 * Constants for the Gx protocol: four-character binary strings for message type codes, and a
 * 32-bit antenna mask in which antenna n is bit n - 1. Several antennas combine with bitwise OR;
 * for example _1 | _3 gives 5.
 */
namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class EnumG
    {
        public const string MSG_TYPE_BIT_ERROR = "0000";
        public const string MSG_TYPE_BIT_APP = "0001";
        public const string MSG_TYPE_BIT_BASE = "0010";
        public const string MSG_TYPE_BIT_LOG = "0011";
        public const string MSG_TYPE_BIT_UPDATA = "0100";
        public const string MSG_TYPE_BIT_TEST = "0101";

        /// <summary>
        /// Antenna 1 alone, mask value 1.
        /// </summary>
        public const uint AntennaNo_1 = eAntennaNo._1;
        /// <summary>
        /// Casts the Epc member of eEpcWriteArea to a byte so it can be used as a work area code.
        /// </summary>
        public const byte WorkArea_EPCArea = (byte)eEpcWriteArea.Epc;
    }

    public class eAntennaNo
    {
        public const uint _1 = 1 << 0;
        public const uint _2 = 1 << 1;
        public const uint _3 = 1 << 2;
        public const uint _4 = 1 << 3;
        public const uint _5 = 1 << 4;
        public const uint _6 = 1 << 5;
        public const uint _7 = 1 << 6;
        public const uint _8 = 1 << 7;
        public const uint _9 = 1 << 8;
        public const uint _10 = 1 << 9;
        public const uint _11 = 1 << 10;
        public const uint _12 = 1 << 11;
        public const uint _13 = 1 << 12;
        public const uint _14 = 1 << 13;
        public const uint _15 = 1 << 14;
        public const uint _16 = 1 << 15;
        public const uint _17 = 1 << 16;
        public const uint _18 = 1 << 17;
        public const uint _19 = 1 << 18;
        public const uint _20 = 1 << 19;
        public const uint _21 = 1 << 20;
        public const uint _22 = 1 << 21;
        public const uint _23 = 1 << 22;
        public const uint _24 = 1 << 23;
        public const uint _25 = 1 << 24;
        public const uint _26 = 1 << 25;
        public const uint _27 = 1 << 26;
        public const uint _28 = 1 << 27;
        public const uint _29 = 1 << 28;
        public const uint _30 = 1 << 29;
        public const uint _31 = 1 << 30;
        /// <summary>
        /// Written with 1u because the int result of 1 &lt;&lt; 31 is negative and would not
        /// convert to a uint constant.
        /// </summary>
        public const uint _32 = 1u << 31;
        
    }
}
