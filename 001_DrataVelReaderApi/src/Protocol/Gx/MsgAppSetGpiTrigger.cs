/*
 * Builds the payload of application message ID 11, which configures how a GPI input port starts
 * and stops triggering, and reads the one-byte result the reader returns. pack writes the port,
 * the start condition, a length-prefixed block of command bytes and the stop condition in a fixed
 * order. It then appends up to three optional tagged fields. The constructor sets those optional
 * fields to sentinel values that pack treats as not set, so each is sent only after a caller
 * assigns another value. TriggerCommand takes a hex string and stores its decoded bytes in
 * BtriggerCommand, and pack sends only those bytes.
 */
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;
namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgAppSetGpiTrigger : Message
    {
        #region --------CONSTRUCTOR-------------
        /// <summary>
        /// Default constructor.
        /// </summary>
        public MsgAppSetGpiTrigger()
        {
            msgType = new MsgType();
            msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
            msgType.msgId = 11;
            w = 0;
            // These sentinels mark the optional fields as absent. Because pack compares against
            // them, 65535 for the delay or debounce and 0xff for the level upload switch can never
            // be sent.
            _overdelaytime = ushort.MaxValue;
            _levelUploadSwitch = 0xff;
            _shake = ushort.MaxValue;
        }
        #endregion
        #region ------------SetParameter ID-----------

        #region ------------GpiPort-----------

        byte _gpiPort;

        /// <summary>
        /// Port
        /// </summary>
        public byte GpiPort
        {
            get { return _gpiPort; }
            set { _gpiPort = value; }
        }

        #endregion

        #region ------------TriggerStart-----------

        byte _triggerstart;

        /// <summary>
        /// Trigger
        /// </summary>
        public byte TriggerStart
        {
            get { return _triggerstart; }
            set { _triggerstart = value; }
        }
        #endregion

        #region --------------TriggerCommand-----------

        private string _triggercommand;

        /// <summary>
        /// Trigger commands
        /// </summary>
        public string TriggerCommand
        {
            get { return _triggercommand; }
            set
            {
                // The hex text is decoded into the byte field only when it is non-empty. Assigning
                // null or an empty string keeps the bytes from an earlier assignment, so
                // BtriggerCommand must be cleared separately to send no command.
                _triggercommand = value;
                if (!string.IsNullOrEmpty(_triggercommand))
                {
                    _btriggercommand = Util.ConvertHexStringToByteArray(_triggercommand);
                }
            }
        }

        #endregion

        #region ---------BtriggerCommand------------

        private byte[] _btriggercommand;

        /// <summary>
        /// Trigger commands in bytes format
        /// </summary>
        public byte[] BtriggerCommand
        {
            // Assigning bytes here bypasses TriggerCommand, so the two properties can disagree;
            // pack reads only this field.
            get { return _btriggercommand; }
            set { _btriggercommand = value; }
        }
        #endregion

        #region ---------TriggerOver------------

        private byte _triggerover;

        /// <summary>
        /// Trigger over
        /// </summary>
        public byte TriggerOver
        {
            get { return _triggerover; }
            set { _triggerover = value; }
        }
        #endregion

        #region --------overdelaytime-------

        private ushort _overdelaytime;

        /// <summary>
        /// Delay time
        /// </summary>
        public ushort OverDelayTime
        {
            get { return _overdelaytime; }
            set { _overdelaytime = value; }
        }

        #endregion

        #region -----------levelUploadSwitch----------
        private byte _levelUploadSwitch;

        /// <summary>
        /// Level upload switch
        /// </summary>
        public byte LevelUploadSwitch
        {
            get { return _levelUploadSwitch; }
            set { _levelUploadSwitch = value; }
        }

        #endregion

        #region ---------shake--------

        private ushort _shake;

        /// <summary>
        /// Debounce
        /// </summary>
        public ushort Shake
        {
            get { return _shake; }
            set { _shake = value; }
        }
        #endregion
        #endregion

        #region -------------Pack and Unpack-------------
        /// <summary>
        /// Assemble message
        /// </summary>
        public override void pack()
        {
            // Scratch bit buffer; i counts the bits written. Every field is whole bytes, so the
            // trimmed result converts to i / 8 bytes.
            bool[] cDataBitArr = new bool[Message.BUFFER_SIZE * 8];
            int i = 0;

            Util.ConvertIntToBitArray(_gpiPort, 8).CopyTo(cDataBitArr, i);
            i = i + 8;

            Util.ConvertIntToBitArray(_triggerstart, 8).CopyTo(cDataBitArr, i);
            i = i + 8;

            // The command block is a 16-bit byte count followed by the bytes. With no bytes, only
            // the zero count is written, which keeps the fields that follow in fixed positions.
            if (_btriggercommand != null && _btriggercommand.Length != 0)
            {
                Util.ConvertIntToBitArray((uint)(_btriggercommand.Length), 16).CopyTo(cDataBitArr, i);
                i = i + 16;

                Util.ConvertByteArrayToBitArray(_btriggercommand).CopyTo(cDataBitArr, i);
                i = i + 8 * (_btriggercommand.Length);

            }
            else
            {
                Util.ConvertIntToBitArray(0, 16).CopyTo(cDataBitArr, i);
                i = i + 16;
            }

            // The stop condition byte always follows the command block, before any optional field.
            Util.ConvertIntToBitArray(_triggerover, 8).CopyTo(cDataBitArr, i);
            i = i + 8;

            // Each optional field is a one-byte tag (1 delay, 2 level upload, 3 debounce) followed
            // by its value. For example, a 3-byte command with only the delay set gives 1 + 1 + 2
            // + 3 + 1 = 8 fixed bytes plus 3 tagged bytes, so w becomes 11.
            if (_overdelaytime != ushort.MaxValue)
            {

                Util.ConvertIntToBitArray(1, 8).CopyTo(cDataBitArr, i);
                i = i + 8;

                Util.ConvertIntToBitArray(_overdelaytime, 16).CopyTo(cDataBitArr, i);
                i = i + 16;
            }

            if (_levelUploadSwitch != 0xff)
            {
                Util.ConvertIntToBitArray(2, 8).CopyTo(cDataBitArr, i);
                i = i + 8;

                Util.ConvertIntToBitArray(_levelUploadSwitch, 8).CopyTo(cDataBitArr, i);
                i = i + 8;
            }

            if (_shake != ushort.MaxValue)
            {
                Util.ConvertIntToBitArray(3, 8).CopyTo(cDataBitArr, i);
                i = i + 8;

                Util.ConvertIntToBitArray(_shake, 16).CopyTo(cDataBitArr, i);
                i = i + 16;
            }
           
            bool[] cDataBit = new bool[i];
            System.Array.Copy(cDataBitArr, 0, cDataBit, 0, i);
            this.cData = Util.ConvertBitArrayToByteArray(cDataBit);
            w = cData.Length;
        }

        /// <summary>
        /// Parse message
        /// </summary>
        public override void ackUnpack()
        {
            // Only a one-byte reply is parsed. Codes outside 0 to 2 set RtCode without changing
            // RtMsg, and a reply of any other length leaves both unchanged.
            Dictionary<byte, string> rtCodeDic = new Dictionary<byte, string>()
                 {
                     {0,RtCodeMsg.MsgAppSetGpiTrigger_OK},
                     {1,RtCodeMsg.MsgAppSetGpiTrigger_ParameterError},
                     {2,RtCodeMsg.MsgAppSetGpiTrigger_BufferOverExceed},
                 };
            if (cData != null && cData.Length == 1)
            {
                RtCode = cData[0];
                if (rtCodeDic.ContainsKey(RtCode))
                {
                    RtMsg = rtCodeDic[RtCode];
                }
            }
        }
        #endregion
    }
}
