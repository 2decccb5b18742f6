/*
 * Builds the application-class request that sets up to 64 one-byte output values plus an optional
 * 16-bit keep time, and reads the one-byte reply to it. The constructor puts every value at an
 * "absent" marker (0xff for outputs, 0xffff for keep time) and fixes the message type and id.
 * pack() then walks the outputs in ascending order, writes an id/value pair only for those changed
 * from the marker, appends the keep-time entry if it was set, and stores the trimmed bytes in
 * cData with their count in w. ackUnpack() turns a single-byte cData into RtCode and, for codes 0
 * and 1, RtMsg.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections.Generic;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    #pragma warning disable 1591

    /// <summary>
    /// Message subclass whose state is 64 output bytes and a keep time; every setter only stores a
    /// value, and nothing is encoded until pack() runs, so values can be changed freely between
    /// constructions and packs.
    /// </summary>
    public class MsgAppSetGpo : Message
    {
        #region Fields

        /// <summary>
        /// One of 64 per-output bytes, gpo1 through gpo64, all with the same rule: 0xff means
        /// "leave out of the request", so pack() skips it, and any other byte is sent as-is with no
        /// range check. A caller therefore cannot send the value 0xff for an output through this
        /// class.
        /// </summary>
        private byte gpo1;
        private byte gpo2;
        private byte gpo3;
        private byte gpo4;
        private byte gpo5;
        private byte gpo6;
        private byte gpo7;
        private byte gpo8;
        private byte gpo9;
        private byte gpo10;
        private byte gpo11;
        private byte gpo12;
        private byte gpo13;
        private byte gpo14;
        private byte gpo15;
        private byte gpo16;
        private byte gpo17;
        private byte gpo18;
        private byte gpo19;
        private byte gpo20;
        private byte gpo21;
        private byte gpo22;
        private byte gpo23;
        private byte gpo24;
        private byte gpo25;
        private byte gpo26;
        private byte gpo27;
        private byte gpo28;
        private byte gpo29;
        private byte gpo30;
        private byte gpo31;
        private byte gpo32;
        private byte gpo33;
        private byte gpo34;
        private byte gpo35;
        private byte gpo36;
        private byte gpo37;
        private byte gpo38;
        private byte gpo39;
        private byte gpo40;
        private byte gpo41;
        private byte gpo42;
        private byte gpo43;
        private byte gpo44;
        private byte gpo45;
        private byte gpo46;
        private byte gpo47;
        private byte gpo48;
        private byte gpo49;
        private byte gpo50;
        private byte gpo51;
        private byte gpo52;
        private byte gpo53;
        private byte gpo54;
        private byte gpo55;
        private byte gpo56;
        private byte gpo57;
        private byte gpo58;
        private byte gpo59;
        private byte gpo60;
        private byte gpo61;
        private byte gpo62;
        private byte gpo63;
        private byte gpo64;
        /// <summary>
        /// 16-bit keep time; 0xffff means "not set" and makes pack() omit the entry, so 65535
        /// itself can never be sent. Any other value from 0 to 65534 is written in 16 bits.
        /// </summary>
        private UInt16 keepTime;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Plain accessor over gpo1; assigning 0xff again after some other value removes output 1
        /// from the next pack() rather than sending 0xff. The same holds for Gpo2 through Gpo64
        /// below.
        /// </summary>
        public byte Gpo1
        {
            get { return gpo1; }
            set { this.gpo1 = value; }
        }

        public byte Gpo2
        {
            get { return gpo2; }
            set { this.gpo2 = value; }
        }

        public byte Gpo3
        {
            get { return gpo3; }
            set { this.gpo3 = value; }
        }

        public byte Gpo4
        {
            get { return gpo4; }
            set { this.gpo4 = value; }
        }

        public byte Gpo5
        {
            get { return gpo5; }
            set { this.gpo5 = value; }
        }

        public byte Gpo6
        {
            get { return gpo6; }
            set { this.gpo6 = value; }
        }

        public byte Gpo7
        {
            get { return gpo7; }
            set { this.gpo7 = value; }
        }

        public byte Gpo8
        {
            get { return gpo8; }
            set { this.gpo8 = value; }
        }

        public byte Gpo9
        {
            get { return gpo9; }
            set { this.gpo9 = value; }
        }

        public byte Gpo10
        {
            get { return gpo10; }
            set { this.gpo10 = value; }
        }

        public byte Gpo11
        {
            get { return gpo11; }
            set { this.gpo11 = value; }
        }

        public byte Gpo12
        {
            get { return gpo12; }
            set { this.gpo12 = value; }
        }

        public byte Gpo13
        {
            get { return gpo13; }
            set { this.gpo13 = value; }
        }

        public byte Gpo14
        {
            get { return gpo14; }
            set { this.gpo14 = value; }
        }

        public byte Gpo15
        {
            get { return gpo15; }
            set { this.gpo15 = value; }
        }

        public byte Gpo16
        {
            get { return gpo16; }
            set { this.gpo16 = value; }
        }

        public byte Gpo17
        {
            get { return gpo17; }
            set { this.gpo17 = value; }
        }

        public byte Gpo18
        {
            get { return gpo18; }
            set { this.gpo18 = value; }
        }

        public byte Gpo19
        {
            get { return gpo19; }
            set { this.gpo19 = value; }
        }

        public byte Gpo20
        {
            get { return gpo20; }
            set { this.gpo20 = value; }
        }

        public byte Gpo21
        {
            get { return gpo21; }
            set { this.gpo21 = value; }
        }

        public byte Gpo22
        {
            get { return gpo22; }
            set { this.gpo22 = value; }
        }

        public byte Gpo23
        {
            get { return gpo23; }
            set { this.gpo23 = value; }
        }

        public byte Gpo24
        {
            get { return gpo24; }
            set { this.gpo24 = value; }
        }

        public byte Gpo25
        {
            get { return gpo25; }
            set { this.gpo25 = value; }
        }

        public byte Gpo26
        {
            get { return gpo26; }
            set { this.gpo26 = value; }
        }

        public byte Gpo27
        {
            get { return gpo27; }
            set { this.gpo27 = value; }
        }

        public byte Gpo28
        {
            get { return gpo28; }
            set { this.gpo28 = value; }
        }

        public byte Gpo29
        {
            get { return gpo29; }
            set { this.gpo29 = value; }
        }

        public byte Gpo30
        {
            get { return gpo30; }
            set { this.gpo30 = value; }
        }

        public byte Gpo31
        {
            get { return gpo31; }
            set { this.gpo31 = value; }
        }

        public byte Gpo32
        {
            get { return gpo32; }
            set { this.gpo32 = value; }
        }

        public byte Gpo33
        {
            get { return gpo33; }
            set { this.gpo33 = value; }
        }

        public byte Gpo34
        {
            get { return gpo34; }
            set { this.gpo34 = value; }
        }

        public byte Gpo35
        {
            get { return gpo35; }
            set { this.gpo35 = value; }
        }

        public byte Gpo36
        {
            get { return gpo36; }
            set { this.gpo36 = value; }
        }

        public byte Gpo37
        {
            get { return gpo37; }
            set { this.gpo37 = value; }
        }

        public byte Gpo38
        {
            get { return gpo38; }
            set { this.gpo38 = value; }
        }

        public byte Gpo39
        {
            get { return gpo39; }
            set { this.gpo39 = value; }
        }

        public byte Gpo40
        {
            get { return gpo40; }
            set { this.gpo40 = value; }
        }

        public byte Gpo41
        {
            get { return gpo41; }
            set { this.gpo41 = value; }
        }

        public byte Gpo42
        {
            get { return gpo42; }
            set { this.gpo42 = value; }
        }

        public byte Gpo43
        {
            get { return gpo43; }
            set { this.gpo43 = value; }
        }

        public byte Gpo44
        {
            get { return gpo44; }
            set { this.gpo44 = value; }
        }

        public byte Gpo45
        {
            get { return gpo45; }
            set { this.gpo45 = value; }
        }

        public byte Gpo46
        {
            get { return gpo46; }
            set { this.gpo46 = value; }
        }

        public byte Gpo47
        {
            get { return gpo47; }
            set { this.gpo47 = value; }
        }

        public byte Gpo48
        {
            get { return gpo48; }
            set { this.gpo48 = value; }
        }

        public byte Gpo49
        {
            get { return gpo49; }
            set { this.gpo49 = value; }
        }

        public byte Gpo50
        {
            get { return gpo50; }
            set { this.gpo50 = value; }
        }

        public byte Gpo51
        {
            get { return gpo51; }
            set { this.gpo51 = value; }
        }

        public byte Gpo52
        {
            get { return gpo52; }
            set { this.gpo52 = value; }
        }

        public byte Gpo53
        {
            get { return gpo53; }
            set { this.gpo53 = value; }
        }

        public byte Gpo54
        {
            get { return gpo54; }
            set { this.gpo54 = value; }
        }

        public byte Gpo55
        {
            get { return gpo55; }
            set { this.gpo55 = value; }
        }

        public byte Gpo56
        {
            get { return gpo56; }
            set { this.gpo56 = value; }
        }

        public byte Gpo57
        {
            get { return gpo57; }
            set { this.gpo57 = value; }
        }

        public byte Gpo58
        {
            get { return gpo58; }
            set { this.gpo58 = value; }
        }

        public byte Gpo59
        {
            get { return gpo59; }
            set { this.gpo59 = value; }
        }

        public byte Gpo60
        {
            get { return gpo60; }
            set { this.gpo60 = value; }
        }

        public byte Gpo61
        {
            get { return gpo61; }
            set { this.gpo61 = value; }
        }

        public byte Gpo62
        {
            get { return gpo62; }
            set { this.gpo62 = value; }
        }

        public byte Gpo63
        {
            get { return gpo63; }
            set { this.gpo63 = value; }
        }

        public byte Gpo64
        {
            get { return gpo64; }
            set { this.gpo64 = value; }
        }

        /// <summary>
        /// Plain accessor over keepTime; assigning 0xffff drops the keep-time entry from the next
        /// pack(), while 0 is a real value and is sent.
        /// </summary>
        public UInt16 KeepTime
        {
            get { return keepTime; }
            set { this.keepTime = value; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Leaves the object in a state where pack() would produce no payload at all: every output
        /// is at 0xff and keep time at 0xffff, so only values the caller later changes get encoded.
        /// </summary>
        public MsgAppSetGpo()
        {
            #region Initialize Fields

            // 0xff here is the skip marker tested in pack(), not a value meant for the device; all
            // 64 outputs start at it.
            gpo1 = 0xff;
            gpo2 = 0xff;
            gpo3 = 0xff;
            gpo4 = 0xff;
            gpo5 = 0xff;
            gpo6 = 0xff;
            gpo7 = 0xff;
            gpo8 = 0xff;
            gpo9 = 0xff;
            gpo10 = 0xff;
            gpo11 = 0xff;
            gpo12 = 0xff;
            gpo13 = 0xff;
            gpo14 = 0xff;
            gpo15 = 0xff;
            gpo16 = 0xff;
            gpo17 = 0xff;
            gpo18 = 0xff;
            gpo19 = 0xff;
            gpo20 = 0xff;
            gpo21 = 0xff;
            gpo22 = 0xff;
            gpo23 = 0xff;
            gpo24 = 0xff;
            gpo25 = 0xff;
            gpo26 = 0xff;
            gpo27 = 0xff;
            gpo28 = 0xff;
            gpo29 = 0xff;
            gpo30 = 0xff;
            gpo31 = 0xff;
            gpo32 = 0xff;
            gpo33 = 0xff;
            gpo34 = 0xff;
            gpo35 = 0xff;
            gpo36 = 0xff;
            gpo37 = 0xff;
            gpo38 = 0xff;
            gpo39 = 0xff;
            gpo40 = 0xff;
            gpo41 = 0xff;
            gpo42 = 0xff;
            gpo43 = 0xff;
            gpo44 = 0xff;
            gpo45 = 0xff;
            gpo46 = 0xff;
            gpo47 = 0xff;
            gpo48 = 0xff;
            gpo49 = 0xff;
            gpo50 = 0xff;
            gpo51 = 0xff;
            gpo52 = 0xff;
            gpo53 = 0xff;
            gpo54 = 0xff;
            gpo55 = 0xff;
            gpo56 = 0xff;
            gpo57 = 0xff;
            gpo58 = 0xff;
            gpo59 = 0xff;
            gpo60 = 0xff;
            gpo61 = 0xff;
            gpo62 = 0xff;
            gpo63 = 0xff;
            gpo64 = 0xff;
            // 0xffff is the matching skip marker for the 16-bit keep time, tested by the last
            // check in pack().
            keepTime = 0xffff;

            #endregion Initialize Fields

            // Message type setup happens after the fields so that msgType exists before pack() or
            // any base-class code that reads it is called; an exception here is caught and
            // dropped, leaving the fields already initialised.
            try
            {
                //Initialize Message Type
                this.msgType = new MsgType();
                // Marks the message as belonging to the application class through the bits named
                // mt_8_11, using EnumG.MSG_TYPE_BIT_APP.
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                // Message id 0x09 within the application class picks this request out from the
                // others sharing the same class bits.
                this.msgType.msgId = 0x09;
                // w starts at 0 because no payload exists yet; pack() overwrites it with the real
                // byte count of cData.
                this.w = 0x00;
            }
            #pragma warning disable 168
            catch (Exception e) { }
            #pragma warning restore 168
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Encodes the payload as a sequence of entries, each a one-byte id followed by its value:
        /// outputs use ids 0x01 to 0x40 matching their number and an 8-bit value, keep time uses id
        /// 0xff and a 16-bit value. Entries appear only for values not at their marker and always
        /// in output order, then keep time last. Example: Gpo1 = 1, Gpo3 = 0, KeepTime = 500 gives
        /// bytes 01 01 03 00 FF followed by 500 in 16 bits, 7 bytes, so w = 7.
        /// </summary>
        public override void pack()
        {
            // Scratch bit buffer sized from the base class's BUFFER_SIZE in bytes times 8; only
            // the first pos bits are kept at the end. The largest payload this method can write is
            // 64 pairs plus the keep-time entry, 64 * 16 + 24 = 1048 bits, or 131 bytes.
            bool[] totaldata = new bool[BUFFER_SIZE * 8];
            // pos is the next free bit in totaldata and, at the end, the exact payload length in
            // bits; every write below advances it by the width just copied so entries pack back to
            // back with no gaps.
            int pos = 0;
            // Skips output 1 entirely when it is still at 0xff, so an unset output adds no bits
            // and later entries shift down to fill the space.
            if (0xff != gpo1)
            {
                // The id byte comes first so the reader can tell which output the following value
                // belongs to, since absent outputs leave gaps in the numbering.
                Util.ConvertIntToBitArray(0x01, 8).CopyTo(totaldata, pos);
                pos += 8;
                // The value byte follows its id directly; Util.ConvertIntToBitArray with width 8
                // sets the bit layout used for every 8-bit field in this method.
                Util.ConvertIntToBitArray(gpo1, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            // Same pattern for output 2 with id 0x02; an entry's position depends on how many
            // earlier outputs were set, so with Gpo1 absent this pair starts at bit 0, with Gpo1
            // set at bit 16.
            if (0xff != gpo2)
            {
                Util.ConvertIntToBitArray(0x02, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo2, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo3)
            {
                Util.ConvertIntToBitArray(0x03, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo3, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo4)
            {
                Util.ConvertIntToBitArray(0x04, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo4, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo5)
            {
                Util.ConvertIntToBitArray(0x05, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo5, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo6)
            {
                Util.ConvertIntToBitArray(0x06, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo6, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo7)
            {
                Util.ConvertIntToBitArray(0x07, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo7, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo8)
            {
                Util.ConvertIntToBitArray(0x08, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo8, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo9)
            {
                Util.ConvertIntToBitArray(0x09, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo9, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            // From here the ids are written in hex: output 10 uses 0x0a, output 11 0x0b, and so
            // on, still equal to the output number.
            if (0xff != gpo10)
            {
                Util.ConvertIntToBitArray(0x0a, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo10, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo11)
            {
                Util.ConvertIntToBitArray(0x0b, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo11, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo12)
            {
                Util.ConvertIntToBitArray(0x0c, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo12, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo13)
            {
                Util.ConvertIntToBitArray(0x0d, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo13, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo14)
            {
                Util.ConvertIntToBitArray(0x0e, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo14, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo15)
            {
                Util.ConvertIntToBitArray(0x0f, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo15, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            // Output 16 uses id 0x10, which is 16 in decimal; the id always equals the output
            // number even though the hex digits look different.
            if (0xff != gpo16)
            {
                Util.ConvertIntToBitArray(0x10, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo16, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo17)
            {
                Util.ConvertIntToBitArray(0x11, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo17, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo18)
            {
                Util.ConvertIntToBitArray(0x12, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo18, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo19)
            {
                Util.ConvertIntToBitArray(0x13, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo19, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo20)
            {
                Util.ConvertIntToBitArray(0x14, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo20, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo21)
            {
                Util.ConvertIntToBitArray(0x15, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo21, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo22)
            {
                Util.ConvertIntToBitArray(0x16, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo22, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo23)
            {
                Util.ConvertIntToBitArray(0x17, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo23, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo24)
            {
                Util.ConvertIntToBitArray(0x18, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo24, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo25)
            {
                Util.ConvertIntToBitArray(0x19, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo25, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo26)
            {
                Util.ConvertIntToBitArray(0x1a, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo26, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo27)
            {
                Util.ConvertIntToBitArray(0x1b, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo27, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo28)
            {
                Util.ConvertIntToBitArray(0x1c, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo28, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo29)
            {
                Util.ConvertIntToBitArray(0x1d, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo29, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo30)
            {
                Util.ConvertIntToBitArray(0x1e, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo30, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo31)
            {
                Util.ConvertIntToBitArray(0x1f, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo31, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            // Output 32 uses id 0x20 (32); if outputs 1 to 31 were all set, this pair would start
            // at bit 31 * 16 = 496, byte 62.
            if (0xff != gpo32)
            {
                Util.ConvertIntToBitArray(0x20, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo32, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            // Output 33 uses id 0x21 (33); with all earlier outputs set its pair starts at bit
            // 512, byte 64, showing that each set output costs exactly two bytes.
            if (0xff != gpo33)
            {
                Util.ConvertIntToBitArray(0x21, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo33, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo34)
            {
                Util.ConvertIntToBitArray(0x22, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo34, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo35)
            {
                Util.ConvertIntToBitArray(0x23, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo35, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo36)
            {
                Util.ConvertIntToBitArray(0x24, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo36, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo37)
            {
                Util.ConvertIntToBitArray(0x25, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo37, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo38)
            {
                Util.ConvertIntToBitArray(0x26, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo38, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo39)
            {
                Util.ConvertIntToBitArray(0x27, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo39, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo40)
            {
                Util.ConvertIntToBitArray(0x28, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo40, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo41)
            {
                Util.ConvertIntToBitArray(0x29, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo41, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo42)
            {
                Util.ConvertIntToBitArray(0x2a, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo42, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo43)
            {
                Util.ConvertIntToBitArray(0x2b, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo43, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo44)
            {
                Util.ConvertIntToBitArray(0x2c, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo44, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo45)
            {
                Util.ConvertIntToBitArray(0x2d, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo45, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo46)
            {
                Util.ConvertIntToBitArray(0x2e, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo46, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo47)
            {
                Util.ConvertIntToBitArray(0x2f, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo47, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo48)
            {
                Util.ConvertIntToBitArray(0x30, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo48, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo49)
            {
                Util.ConvertIntToBitArray(0x31, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo49, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo50)
            {
                Util.ConvertIntToBitArray(0x32, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo50, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo51)
            {
                Util.ConvertIntToBitArray(0x33, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo51, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo52)
            {
                Util.ConvertIntToBitArray(0x34, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo52, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo53)
            {
                Util.ConvertIntToBitArray(0x35, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo53, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo54)
            {
                Util.ConvertIntToBitArray(0x36, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo54, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo55)
            {
                Util.ConvertIntToBitArray(0x37, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo55, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo56)
            {
                Util.ConvertIntToBitArray(0x38, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo56, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo57)
            {
                Util.ConvertIntToBitArray(0x39, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo57, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo58)
            {
                Util.ConvertIntToBitArray(0x3a, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo58, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo59)
            {
                Util.ConvertIntToBitArray(0x3b, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo59, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo60)
            {
                Util.ConvertIntToBitArray(0x3c, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo60, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo61)
            {
                Util.ConvertIntToBitArray(0x3d, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo61, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo62)
            {
                Util.ConvertIntToBitArray(0x3e, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo62, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            if (0xff != gpo63)
            {
                Util.ConvertIntToBitArray(0x3f, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo63, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            // Output 64 is the last output, id 0x40 (64); the largest output id stays well below
            // 0xff, so it cannot be confused with the keep-time id written next.
            if (0xff != gpo64)
            {
                Util.ConvertIntToBitArray(0x40, 8).CopyTo(totaldata, pos);
                pos += 8;
                Util.ConvertIntToBitArray(gpo64, 8).CopyTo(totaldata, pos);
                pos += 8;
            }

            // Keep time is encoded only when changed from 0xffff and is always placed after every
            // output entry.
            if (0xffff != keepTime)
            {
                // Id byte 0xff marks the keep-time entry; it is the same byte used elsewhere as
                // the "absent" value for outputs, but here it appears only in the id position.
                Util.ConvertIntToBitArray(0xff, 8).CopyTo(totaldata, pos);
                pos += 8;
                // Keep time takes 16 bits, so this entry is 3 bytes long and pos advances by 16
                // rather than 8; the byte order is whatever Util.ConvertIntToBitArray produces for
                // width 16.
                Util.ConvertIntToBitArray(keepTime, 16).CopyTo(totaldata, pos);
                pos += 16;
            }

            // Trims the scratch buffer to the pos bits actually written; pos is always a multiple
            // of 8 because every field is 8 or 16 bits. When nothing was set, pos is 0 and the
            // trimmed array is empty.
            bool[] data = new bool[pos];
            Array.Copy(totaldata, 0, data, 0, pos);
            // The bit array is turned into bytes by Util.ConvertBitArrayToByteArray, and the
            // result replaces any cData from an earlier pack, so repeated calls reflect only the
            // current field values.
            this.cData = Util.ConvertBitArrayToByteArray(data);            
            // w is taken from the converted array's length rather than from pos, so it always
            // matches the bytes in cData; in the 7-byte example above it is 7.
            this.w = this.cData.Length;
        }

        /// <summary>
        /// Interprets the reply payload left in cData: only a single-byte payload is treated as a
        /// result code. A null cData or any other length leaves RtCode and RtMsg unchanged.
        /// </summary>
        public override void ackUnpack()
        {
            // Maps the two known result codes, 0 and 1, to their message text, which comes from
            // OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL. The lookup runs again on every
            // call because the dictionary is rebuilt each time.
            Dictionary<byte, String> rtMsgDict = new Dictionary<byte, string> 
            {  
                {0, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(3110)},
                {1, OpuluRHZetqXTdyf1L.GCNd25CPRdC0yfPAAr.u5c3j55MfL(3838)},
            };
            // The null check comes first so the Length read cannot throw; a reply of zero or two
            // or more bytes is ignored here rather than partly read.
            if (null != this.cData && this.cData.Length == 1)
            {
                // The single payload byte is the result code and is stored even when it is not one
                // of the known codes.
                this.RtCode = this.cData[0];
                // Only codes 0 and 1 set RtMsg; any other code, for example 5, updates RtCode but
                // leaves RtMsg as it was before the call.
                if (rtMsgDict.ContainsKey(RtCode))
                {
                    this.RtMsg = rtMsgDict[RtCode];
                }
            }
        }

        #endregion Methods

    }
}
