/*
 * Builds base message 113 with the same body layout as message 117. The body is a 32-bit
 * AntennaEnable and an 8-bit InventoryMode, followed, when Timeout is nonzero, by the byte 23 and
 * a 32-bit Timeout. The one-byte reply is mapped through the seven-entry inventory return-code
 * table.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;
namespace DrataVel.Reader.Api.Protocol.Gx
{
	[Serializable]
	public class MsgBaseInventoryTlFm0:Message
	{
		public MsgBaseInventoryTlFm0()
		{
			try
			{
				msgType = new MsgType();
				msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
				msgType.msgId = 113;
				w = 0;
			}
			catch { }
		}
		private UInt32 uAntennaEnable;
		public UInt32 AntennaEnable
		{
			get { return uAntennaEnable; }
			set { uAntennaEnable = value; }
		}

		private byte uInventoryMode;
		public byte InventoryMode
		{
			get { return uInventoryMode; }
			set { uInventoryMode = value; }
		}

		private UInt32 uTimeout;
		public UInt32 Timeout
		{
			get { return uTimeout; }
			set { uTimeout = value; }
		}

		public override void pack()
		{
			bool[] wArray = new bool[8 * BUFFER_SIZE];
			int wNextPos = 0;

            Util.ConvertIntToBitArray(uAntennaEnable, 32).CopyTo(wArray, wNextPos);
			wNextPos += 32;

            Util.ConvertIntToBitArray(uInventoryMode, 8).CopyTo(wArray, wNextPos);
			wNextPos += 8;
            // Leaving Timeout at 0 omits both the 23 byte and the timeout value, giving a 5-byte
            // body instead of 10 bytes.
            if (uTimeout != 0)
            {
                Util.ConvertIntToBitArray(23, 8).CopyTo(wArray, wNextPos);
                wNextPos += 8;
                Util.ConvertIntToBitArray(uTimeout, 32).CopyTo(wArray, wNextPos);
                wNextPos += 32;
            }
			// Trims the scratch bits to wNextPos so no unused bytes reach cData.
			bool[] buff = new bool[wNextPos];
			Array.Copy(wArray, 0, buff, 0, wNextPos);
			cData = Util.ConvertBitArrayToByteArray(buff);
			w = cData.Length;
		}

		public override void ackUnpack()
		{
			Dictionary<byte, string> respCode = new Dictionary<byte, string>()
			{
				{0x00,"INVENTORYCODE_CMD_SUCCESS"},//命令执行正确
				{0x01,"INVENTORYCODE_INIT_PARAM_INDICATION"},//配置默认参数后的返回值
				{0x02,"INVENTORYCODE_NO_TAG_INDICATION"},//盘存未发现标签
				{0x03,"INVENTORYCODE_PARAM_ERR"},//参数错误
				{0x04,"INVENTORYCODE_SECURITY_ERR"},//密码错误
				{0x05,"INVENTORYCODE_TAG_VERIFY_ERR"},//标签校验错误
				{0x06,"INVENTORYCODE_TAG_WRITE_ERR"},//标签写错误
			};
			// Replies other than exactly one byte are skipped. A code not in the table updates
			// RtCode only, leaving RtMsg as before.
			if (cData != null && cData.Length == 1)
			{
				this.RtCode = cData[0];
				if (respCode.ContainsKey(this.RtCode))
				{
					this.RtMsg = respCode[this.RtCode];
				}
			}
		}
	}
}
