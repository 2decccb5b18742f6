/*
 * Builds the request for message id 0x43 from an antenna mask, match bytes and a lock index, and
 * decodes a status and a lock state from the reply. The match bytes can be given as hex through
 * HexMatchTid, which also updates BMatchTid, or as raw bytes through BMatchTid, which leaves the
 * hex string unchanged. pack writes the mask, the raw match bytes and the index into cData.
 * ackUnpack reads a status byte, then scans the rest of the reply for a lock state.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;
using DrataVel.Reader.Api.DAL;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    [Serializable]
    public class MsgBaseLock6bGet : Message
    {
        private UInt32 antennaEnable;
        private String matchTidHex;
        private byte[] matchTidByte;
        private byte lockIndex;
        byte lockState;

        public UInt32 AntennaEnable
        {
            get { return antennaEnable; }
            set { antennaEnable = value; }
        }

        public String HexMatchTid
        {
            get { return matchTidHex; }
            set
            {
                matchTidHex = value;
                // A null or empty hex string leaves the earlier BMatchTid bytes in place, so
                // clearing the hex does not clear the bytes that pack sends.
                if (!string.IsNullOrEmpty(matchTidHex))
                {
                    matchTidByte = Util.ConvertHexStringToByteArray(matchTidHex);
                }
            }
        }

        public byte[] BMatchTid
        {
            get { return matchTidByte; }
            set { matchTidByte = value; }
        }

        public byte LockIndex
        {
            get { return lockIndex; }
            set { lockIndex = value; }
        }

        public byte LockState
        {
            get { return lockState; }
            set { lockState = value; }
        }


        public MsgBaseLock6bGet()
        {
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                msgType.msgId = 0x43;
                w = 0;
            }
            catch
            { }
        }

        public override void pack()
        {
            bool[] buf = new bool[8 * BUFFER_SIZE];
            int index = 0;
            Util.ConvertIntToBitArray(antennaEnable, 32).CopyTo(buf, index);
            index += 32;
            // The match bytes are written with no length prefix, so their size shows only in the
            // body length; an 8-byte TID gives 4+8+1 = 13 bytes.
            Util.ConvertByteArrayToBitArray(matchTidByte).CopyTo(buf, index);
            index += 8 * matchTidByte.Length;
            Util.ConvertIntToBitArray(lockIndex, 8).CopyTo(buf, index);
            index += 8;

            bool[] buf1 = new bool[index];
            Array.Copy(buf, 0, buf1, 0, index);

            cData = Util.ConvertBitArrayToByteArray(buf1);
            w = cData.Length;
        }

        public override void ackUnpack()
        {
            Dictionary<byte, String> RtCodeMsgDic = new Dictionary<byte, string>
            {
                {0x00, "1. Locked or invalid，need check by yourself．2. not key ID"},
                {0x01, "access success"}
            };
            // Any non-empty reply is decoded, and its first byte is the status code. A code
            // outside the table sets RtCode but keeps the previous RtMsg.
            if ((null != cData) && (cData.Length != 0))
            {
                RtCode = cData[0];
                if (RtCodeMsgDic.ContainsKey(RtCode))
                {
                    RtMsg = RtCodeMsgDic[RtCode];
                }
                // After the status byte, each 0x01 that has a byte after it marks that next byte
                // as the lock state. For {0x01, 0x01, 0x00}, RtCode is 0x01 and LockState becomes
                // 0x00. A later pair overwrites an earlier one, a 0x01 in the last position is
                // skipped, and with no pair LockState keeps its previous value.
                int index = 1;
                while(index < cData.Length)
                {
                   if(cData[index] == 0x01 && index + 1 < cData.Length)
                   {
                       index++;
                       lockState = cData[index];
                       index ++;
                   }
                   else
                   {
                       index++;
                   }
                }
            }
        }
    }
}
