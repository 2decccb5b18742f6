/*
 * Requests the reader's device information and decodes a reply made of three leading fields
 * followed by tagged records. ackUnpack keeps one bit position over a bit view of the payload and
 * uses nCurDataSize / 8 as the byte offset both for its bounds checks and for copying
 * length-prefixed ASCII strings straight out of cData, so each string read must move the position
 * past its bytes. The IMEI, uptime and base build date are each read only while bytes remain;
 * after them a loop reads a one-byte type and lets its case consume that record's body. RtCode is
 * set to 0 once any non-empty payload has been walked.
 */
using System;
using System.Collections;
using System.Text;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx {
	/// <summary>
	/// 获得读写器设备基础信息
	/// </summary>
	public class MsgAppGetReaderInfo : Message {
		#region 属性
        /// <summary>
        /// ASCII text from a 16-bit length prefix plus that many bytes; stays null when the length
        /// is 0 or the field is absent.
        /// </summary>
        private String imei;
		/// <summary>
		/// IMEI 识别码
		/// </summary>
		public String Imei { get { return imei; } set { imei = value; } }

        /// <summary>
        /// Uptime written as hh:mm:ss, with a day prefix once it reaches a full day.
        /// </summary>
        private String powerOnTime;
		/// <summary>
		/// 开机时长
		/// </summary>
		public String PowerOnTime { get { return powerOnTime; } set { powerOnTime = value; } }

        private String baseBuildDate;
		/// <summary>
		/// 系统基础版本编译时间
		/// </summary>
		public String BaseBuildDate { get { return baseBuildDate; } set { baseBuildDate = value; } }

        /// <summary>
        /// Set by a type 1 record, four bytes in dotted form.
        /// </summary>
        private String appVersion;
		/// <summary>
		/// 应用软件版本
		/// </summary>
		public String AppVersion { get { return appVersion; } set { appVersion = value; } }

        /// <summary>
        /// Set by a type 2 record, a 16-bit length then ASCII bytes.
        /// </summary>
        private String systemVersion;
		/// <summary>
		/// 系统版本
		/// </summary>
		public String SystemVersion { get { return systemVersion; } set { systemVersion = value; } }

        /// <summary>
        /// Set by a type 3 record, same layout as type 2.
        /// </summary>
        private String appBuildDate;
		/// <summary>
		/// 应用程序构建日期
		/// </summary>
		public String AppBuildDate { get { return appBuildDate; } set { appBuildDate = value; } }

        /// <summary>
        /// Set by a type 4 record, length-prefixed ASCII.
        /// </summary>
        private String tuyaPid;
		/// <summary>
		/// Ipc对接软件识别码
		/// </summary>
		public String TuyaPid { get { return tuyaPid; } set { tuyaPid = value; } }

        /// <summary>
        /// Set by a type 5 record, length-prefixed ASCII.
        /// </summary>
        private String tuyaUuid;
		/// <summary>
		/// Ipc对接软件uuid
		/// </summary>
		public String TuyaUuid { get { return tuyaUuid; } set { tuyaUuid = value; } }

        /// <summary>
        /// Set by a type 6 record, length-prefixed ASCII.
        /// </summary>
        private String tuyaAuthKey;
		/// <summary>
		/// Ipc对接软件密钥
		/// </summary>
		public String TuyaAuthKey { get { return tuyaAuthKey; } set { tuyaAuthKey = value; } }

        /// <summary>
        /// Set by a type 7 record, length-prefixed ASCII.
        /// </summary>
        private String tuyaShortUrl;
		/// <summary>
		/// 配网激活短链接
		/// </summary>
		public String TuyaShortUrl { get { return tuyaShortUrl; } set { tuyaShortUrl = value; } }

        /// <summary>
        /// Set by a type 8 record from a 32-bit read.
        /// </summary>
        private Int64 basePowerUp;
		/// <summary>
		/// 读写器上电次数累加
		/// </summary>
		public Int64 BasePowerUp { get { return basePowerUp; } set { basePowerUp = value; } }

        private byte deviceState;
		/// <summary>
		/// 设备状态
		/// </summary>
		public byte DeviceState { get { return deviceState; } set { deviceState = value; } }

        private byte deviceInventoryAuthState;
		/// <summary>
		/// 设备读取数据是否授权
		/// </summary>
		public byte DeviceInventoryAuthState { get { return deviceInventoryAuthState; } set { deviceInventoryAuthState = value; } }

        private byte deviceUpAuthState;
		/// <summary>
		/// 设备上传数据是否授权
		/// </summary>
		public byte DeviceUpAuthState { get { return deviceUpAuthState; } set { deviceUpAuthState = value; } }
		#endregion

        #region 构造函数
        public MsgAppGetReaderInfo()
        {
            // All three status bytes start at 255 and keep it when the reply has no type 9 record,
            // which is the only place that sets them, all together.
            deviceState = Byte.MaxValue;
            deviceInventoryAuthState = Byte.MaxValue;
            deviceUpAuthState = Byte.MaxValue;
            try
            {
                msgType = new MsgType();
                msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_APP;
                // Application class with the GetReaderInfo id; the empty catch swallows any
                // exception raised here.
                msgType.msgId = (byte)eAppMid.GetReaderInfo;
                w = 0;

            }
            catch
            {
            }
        }
        #endregion

		#region 协议组包和解包

		/// <summary>
		///组发送消息
		/// </summary>
		public override void pack() {
        }

        /// <summary>
        /// 解包消息
        /// </summary>
        public override void ackUnpack()
        {
            if (cData != null && cData.Length > 0)
            {
                int nCurDataSize = 0;
                // The bit position starts at 0, so the first guard below compares byte offset 0
                // with the payload length.
                BitArray data = Util.ConvertByteArrayToBitArray(cData);
                
                // Each leading field is guarded the same way: reading stops as soon as the byte
                // offset reaches the payload length, so a short reply leaves later fields unset.
                if (nCurDataSize / 8 < cData.Length)
                {
                    // IMEI，识别码字串长度
                    UInt16 imeiLen = (UInt16)Util.CalculateVal(ref data, ref nCurDataSize, 16);
                    // A zero length leaves imei null; otherwise the text starts right after the
                    // 2-byte prefix, so length 15 copies payload bytes 2 to 16 and moves the
                    // position 120 bits on.
                    if (imeiLen > 0)
                    {
                        // 缓存IMEI数据
                        byte[] imei = new byte[imeiLen];
                        // Copying from cData at nCurDataSize / 8 lines up only because every read
                        // so far has been a whole number of bytes.
                        System.Array.Copy(cData, nCurDataSize / 8, imei, 0, imeiLen);
                        // 当前位置更新
                        nCurDataSize += 8 * imeiLen;
                        // Encoding.ASCII turns any byte above 127 into "?".
                        this.imei = Encoding.ASCII.GetString(imei);
                    }                    
                }

                // The uptime is a 32-bit count of seconds.
                if (nCurDataSize / 8 < cData.Length)
                {
                    // 开机时长
                    UInt32 upTime = (UInt32)Util.CalculateVal(ref data, ref nCurDataSize, 32);
                    // TimeSpan splits the seconds into days, hours, minutes and seconds, so Hours
                    // stays within 0 to 23.
                    TimeSpan ts = new TimeSpan(0, 0, (int)upTime);
                    // Each part is padded to two digits, so 3725 seconds reads "01:02:05".
                    this.powerOnTime = ts.Hours.ToString().PadLeft(2, '0') + ":"
                         + ts.Minutes.ToString().PadLeft(2, '0') + ":"
                         + ts.Seconds.ToString().PadLeft(2, '0');
                    if (ts.Days > 0)
                    { // 添加天数
                        // Days go in front without padding, so 90061 seconds reads "1d:01:01:01".
                        this.powerOnTime = ts.Days.ToString() + "d:" + this.powerOnTime;
                    }
                }

                if (nCurDataSize / 8 < cData.Length)
                {
                    // 基础系统编译日期，字串长度
                    UInt16 baseDateLen = (UInt16)Util.CalculateVal(ref data, ref nCurDataSize, 16);
                    // Same length-prefixed ASCII layout as the IMEI; a zero length reads nothing
                    // more.
                    if (baseDateLen > 0)
                    {
                        // 缓存BaseBuildDate数据
                        byte[] baseBuildDate = new byte[baseDateLen];
                        System.Array.Copy(cData, nCurDataSize / 8, baseBuildDate, 0, baseDateLen);
                        this.baseBuildDate = Encoding.ASCII.GetString(baseBuildDate);
                        // 当前位置更新
                        nCurDataSize += 8 * baseDateLen;
                    }
                }

                // The try covers only the tagged records: an exception there is swallowed, fields
                // decoded before it keep their values and RtCode is still set, while errors in the
                // three leading fields are not caught here and leave the method.
                try
                {
                    // Runs until the position reaches the end of the payload; records may come in
                    // any order and a repeated type overwrites the earlier value.
                    while (nCurDataSize / 8 < cData.Length)
                    {
                        // An unknown type has no case, so only this byte is consumed and the next
                        // byte is taken as the following type.
                        byte infoType = (byte)Util.CalculateVal(ref data, ref nCurDataSize, 8);
                        switch (infoType)
                        {
                            case 1: // 应用软件版本号
                                this.appVersion = ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString() + "."
                                + ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString() + "."
                                + ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString() + "."
                                + ((byte)Util.CalculateVal(ref data, ref nCurDataSize, 8)).ToString();
                                break;

                            case 2: // 系统版本号，字串长度
                                {
                                    // A 16-bit length, then that many ASCII bytes; the position
                                    // moves 8 bits per byte and not at all for a zero length.
                                    UInt16 verLen = (UInt16)Util.CalculateVal(ref data, ref nCurDataSize, 16);
                                    if (verLen > 0)
                                    {
                                        // 缓存SystemVersion数据
                                        byte[] systemVersion = new byte[verLen];
                                        System.Array.Copy(cData, nCurDataSize / 8, systemVersion, 0, verLen);
                                        this.systemVersion = Encoding.ASCII.GetString(systemVersion);
                                    }
                                    // 当前位置更新
                                    nCurDataSize += 8 * verLen;
                                }
                                break;

                            case 3: // 应用构建日期，字串长度
                                {
                                    // Same layout as type 2, stored in appBuildDate.
                                    UInt16 bdLen = (UInt16)Util.CalculateVal(ref data, ref nCurDataSize, 16);
                                    if (bdLen > 0)
                                    {// 缓存AppBuildDate数据
                                        byte[] systemVersion = new byte[bdLen];
                                        System.Array.Copy(cData, nCurDataSize / 8, systemVersion, 0, bdLen);
                                        this.appBuildDate = Encoding.ASCII.GetString(systemVersion);
                                    }
                                    // 当前位置更新
                                    nCurDataSize += 8 * bdLen;
                                }
                                break;

                            case 4: // 涂鸦对接识别码，字串长度
                                {
                                    // Types 4 to 7 share this layout but move the position only
                                    // inside the non-zero branch, which comes to the same thing
                                    // for a zero length.
                                    UInt16 pidLen = (UInt16)Util.CalculateVal(ref data, ref nCurDataSize, 16);
                                    if (pidLen > 0)
                                    {
                                        byte[] tuyaPid = new byte[pidLen];
                                        Array.Copy(cData, nCurDataSize / 8, tuyaPid, 0, pidLen);
                                        this.tuyaPid = Encoding.ASCII.GetString(tuyaPid);
                                        // 当前位置更新
                                        nCurDataSize += 8 * pidLen;
                                    }
                                }
                                break;

                            case 5: // 涂鸦对接uuid，字串长度
                                {
                                    // Same layout, stored in tuyaUuid.
                                    UInt16 uuidLen = (UInt16)Util.CalculateVal(ref data, ref nCurDataSize, 16);
                                    if (uuidLen > 0)
                                    {
                                        byte[] tuyaUuid = new byte[uuidLen];
                                        Array.Copy(cData, nCurDataSize / 8, tuyaUuid, 0, uuidLen);
                                        this.tuyaUuid = Encoding.ASCII.GetString(tuyaUuid);
                                        // 当前位置更新
                                        nCurDataSize += 8 * uuidLen;
                                    }
                                }
                                break;

                            case 6: // 涂鸦对接密钥，字串长度
                                {
                                    // Same layout, stored in tuyaAuthKey.
                                    UInt16 secLen = (UInt16)Util.CalculateVal(ref data, ref nCurDataSize, 16);
                                    if (secLen > 0)
                                    {
                                        byte[] tuyaAuthKey = new byte[secLen];
                                        Array.Copy(cData, nCurDataSize / 8, tuyaAuthKey, 0, secLen);
                                        this.tuyaAuthKey = Encoding.ASCII.GetString(tuyaAuthKey);
                                        // 当前位置更新
                                        nCurDataSize += 8 * secLen;
                                    }
                                }
                                break;

                            case 7: // 配网激活的短链接，字串长度
                                {
                                    // Same layout, stored in tuyaShortUrl.
                                    UInt16 curUrlLen = (UInt16)Util.CalculateVal(ref data, ref nCurDataSize, 16);
                                    if (curUrlLen > 0)
                                    {
                                        byte[] tuyaShortUrl = new byte[curUrlLen];
                                        Array.Copy(cData, nCurDataSize / 8, tuyaShortUrl, 0, curUrlLen);
                                        this.tuyaShortUrl = Encoding.ASCII.GetString(tuyaShortUrl);
                                        // 当前位置更新
                                        nCurDataSize += 8 * curUrlLen;
                                    }
                                }
                                break;

                            case 8: // 读写器上电次数累加
                                // A 32-bit read cast to Int64.
                                this.basePowerUp = (Int64)Util.CalculateVal(ref data, ref nCurDataSize, 32);
                                break;

                            case 9: // 状态查询
                                // Three consecutive bytes in fixed order: device state, read
                                // authorization, upload authorization.
                                this.deviceState = (byte)Util.CalculateVal(ref data, ref nCurDataSize, 8);
                                this.deviceInventoryAuthState = (byte)Util.CalculateVal(ref data, ref nCurDataSize, 8);
                                this.deviceUpAuthState = (byte)Util.CalculateVal(ref data, ref nCurDataSize, 8);
                                break;
                        }
                    }
                }
                catch
                { }
                // Reached for any non-empty payload, including one cut short inside the tagged
                // records.
                this.RtCode = 0;
            }
        }
		#endregion
	}
}
