/*
 * Builds base message 117 and decodes its one-byte reply. pack always writes AntennaEnable as 32
 * bits and InventoryMode as 8 bits, and adds Timeout only when it is nonzero. ackUnpack maps the
 * return code through a seven-entry table of inventory results.
 */
using System;
using System.Collections.Generic;
using DrataVel.Reader.Api.Utils;
namespace DrataVel.Reader.Api.Protocol.Gx
{
	[Serializable]
	public class MsgBaseInventory6d:Message
	{
		public MsgBaseInventory6d()
		{
			try
			{
				msgType = new MsgType();
				msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
				msgType.msgId = 117;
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
            // A zero Timeout is never sent, and a nonzero one is preceded by the literal byte 23.
            // Timeout 0 packs 40 bits (5 bytes); any other Timeout packs 80 bits (10 bytes).
            if (uTimeout != 0)
            {
                Util.ConvertIntToBitArray(23, 8).CopyTo(wArray, wNextPos);
                wNextPos += 8;
                Util.ConvertIntToBitArray(uTimeout, 32).CopyTo(wArray, wNextPos);
                wNextPos += 32;
            }

			// Copies out only the written bits, so the body length matches the branch taken.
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
			// Only a one-byte reply is decoded; longer or empty replies leave RtCode and RtMsg
			// unchanged, and an unlisted code sets RtCode only.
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
