using System;
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.DAL.Communication;
using DrataVel.Reader.Api.Plus.Entity;

namespace DrataVel.Reader.Api.Plus.Entity
{
  public enum TagEncodeMode
  {
    Null,
    Ascii,
    Gbk,
    Utf8
  }
}

namespace DrataVel.Reader.Api.Protocol.Gx
{
  public enum e6bReadMode
  {
    Tid,
    TidAndUserdata,
    Userdata
  }

  public enum eAppLogMid
  {
    GpiStart,
    GpiEnd,
    GpiAll,

    /// <summary>
    /// Enum values after an explicit value count up from it, so an inserted member shifts every
    /// later implicit code. The three Gpi members take 0, 1 and 2; HttpUpgradeOver is then pinned
    /// to 3.
    /// </summary>
    HttpUpgradeOver = 3,
    IoKey = 17,
    NTransport = 32,
    JDChannel = 33
  }

  public enum eAppMid
  {
    GetReaderInfo,
    GetBaseVersion,
    SetSerialParam,
    GetSerialParam,
    SetEthernetIP,
    GetEthernetIP,
    GetEthernetMac,
    SetTcpMode,
    GetTcpMode,
    SetGpo,
    GetGpiState,
    SetGpiTrigger,
    GetGpiTrigger,
    SetWiegand,
    GetWiegand,
    Reset,
    SetReaderTime,
    GetReaderTime,
    Heartbeat,
    SetReaderMac,
    RestoreDefault,
    SetRs485,
    GetRs485,
    SetResume,
    GetResume,
    TcpHighSpeed,

    /// <summary>
    /// Codes are pinned here because 26 is skipped. ClearCache, AckCache, SetBeepOnOff, SetBeep and
    /// the rest then count up from 27 in order, so inserting a member moves the codes of every
    /// member after it.
    /// </summary>
    GetCache = 27,
    ClearCache,
    AckCache,
    /// <summary>蜂鸣器开关</summary>
    SetBeepOnOff,
    /// <summary>设置蜂鸣器时长</summary>
    SetBeep,

    #region 白名单
    GetWhiteList,
    /// <summary>白名单存储</summary>
    SetWhiteList,
    DelWhiteList,
    #endregion

    #region 一致性报警
    SetAlarmPerform,
    GetAlarmPerform,
    #endregion

    SetWhiteListOnOff,
    GetWhiteListOnOff,

    #region UDP、HTTP
    SetUdpReport,
    GetUdpReport,
    SetHttpReport,
    GetHttpReport,
    #endregion

    /// <summary>UsbHid模拟键盘</summary>
    UsbKeyboard,

    SetEthernetIPv6,
    GetEthernetIPv6,

    /// <summary>
    /// The implicit run before this ends with GetEthernetIPv6 at 46, so this pin leaves no gap. A
    /// member added above it would make two members share 47.
    /// </summary>
    GroupReportOnOff = 47,

    #region wifi
    SetWifiHotspotSearch = 49,
    GetWifiHotspotSearch,
    SetWifiHotspot,
    /// <summary>
    /// SetWifiHotspot already gets 51 from the run starting at 49, so this pin only restates the
    /// count. It keeps the values after it fixed even if a member is added above.
    /// </summary>
    GetWifiConnectStatus = 52,
    SetWifiIp,
    GetWifiIp,
    SetWifiOnOff,
    GetWifiOnOff,
    #endregion

    #region Host Name
    /// <summary>
    /// Skips 56 to 60, so SetHostName is 61 and GetHostName is 62. SetEas pins 63 again right
    /// after, so nothing may be added between them.
    /// </summary>
    SetHostName = 61,
    GetHostName,
    #endregion

    #region EAS
    /// <summary>配置EAS外设</summary>
    SetEas = 63,
    /// <summary>获取EAS外设配置</summary>
    GetEas,
    /// <summary>设置EAS报警脚配置</summary>
    SetEasCus,
    /// <summary>获取EAS报警脚配置</summary>
    GetEasCus,
    #endregion

    #region 分拣机
    /// <summary>控制分拣机开启、关闭</summary>
    SetSfFork,
    /// <summary>是否开启分拣机</summary>
    GetSfFork,
    #endregion

    #region 通道防呆
    /// <summary>设置通道防呆开关</summary>
    SetDWChannelGuard = 69,
    /// <summary>获取通道防呆开关</summary>
    GetDWChannelGuard,
    #endregion

    #region PLC开关
    SetZenrivanTcpPlc = 71,
    GetZenrivanTcpPlc,
    #endregion

    #region NXP发波打灯
    NxpAntennaLed = 73,
    #endregion

    #region 企业版Wifi W2 工卡功能
    WifiRoamingDetection = 74,
    #endregion

    #region 看门狗
    WatchDog = 75,
    #endregion

    #region Gps
    Gps,
    GetGpsItem,
    #endregion

    /// <summary>
    /// Counts on from GetGpsItem at 77, so Net4G is 78 and the following members take 79 to 84.
    /// HttpUpgrade is 84, SetJszy 85 and GetJszy 86, which lines up with GetLaxcenAirport = 87.
    /// </summary>
    Net4G,
    GetIoKey,
    /// <summary>获取移动网络设备(手机) IP</summary>
    Get4GIp,
    /// <summary>检查外网连通性状态</summary>
    GetInternetState,
    /// <summary>外网连通性参数配置生效接口</summary>
    InternetTop,
    /// <summary>通道防呆开关</summary>
    CCBChannelGuardOnOff,

    #region 程序升级
    HttpUpgrade,
    #endregion

    SetJszy,
    GetJszy,
    /// <summary>
    /// Pinned to the value the run before it would give. MiddlewareOnOff follows as 88, and
    /// SetTemperatureControl then jumps to 96.
    /// </summary>
    GetLaxcenAirport = 87,

    MiddlewareOnOff,

    #region 温控
    SetTemperatureControl = 96,
    GetTemperatureControl,
    #endregion

    /// <summary>
    /// Counts on from GetTemperatureControl at 97, so Get4gICCID is 98 and ZenrivanEGuard ends at 103.
    /// </summary>
    Get4gICCID,
    /// <summary>业务层透传接口</summary>
    STransport,
    /// <summary>设置嵌入方式</summary>
    SzszOnOff,
    /// <summary>设置模块联动方式</summary>
    DeviceManager,
    /// <summary>分拣机借口</summary>
    JDSorter,
    /// <summary>防呆</summary>
    ZenrivanEGuard,

    /// <summary>
    /// Written in hex: 0x80 is 128 and 0x81 is 129. Both sit far above the contiguous range.
    /// </summary>
    SetReadiotLock = 0x80,
    GetReadiotLock = 0x81,
  }

  public enum eBaseLogMid
  {
    /// <summary>EPC标签日志</summary>
    Epc,
    /// <summary>EPC标签日志结束</summary>
    EpcOver,
    /// <summary>天线热插拔</summary>
    AntChange,
    /// <summary>天线连通状态变化通知</summary>
    AntStatus,
    /// <summary>温度告警</summary>
    McuTemperature,

    /// <summary>NXP EAS报警报告</summary>
    NxpEasAlarmReport = 9,
    /// <summary>EPC分组统计信息</summary>
    EpcGroupReport = 16,
    /// <summary>6b标签日志</summary>
    _6b = 32,
    /// <summary>6b标签日志结束</summary>
    _6bOver,
    /// <summary>GB标签日志</summary>
    Gb = 48,
    /// <summary>GB标签日志结束</summary>
    GbOver,
    /// <summary>GBT28925Auth标签日志</summary>
    GbAuth,
    /// <summary>国军标标签日志</summary>
    GJb = 0x40,
    /// <summary>国军标标签日志结束</summary>
    GJbOver,

    /// <summary>铁路标签日志</summary>
    Tl = 0x50,
    /// <summary>铁路标签日志结束</summary>
    TlOver,

    /// <summary>6d标签日志</summary>
    _6d = 0x55,
    /// <summary>6d标签日志结束</summary>
    _6dOver
  }

  public enum eBaseMid
  {
    /// <summary>获取硬件能力</summary>
    GetCapabilities,
    /// <summary>设置输出功率</summary>
    SetPower,
    /// <summary>获取输出功率</summary>
    GetPower,
    /// <summary>设置频段</summary>
    SetFreqRange,
    /// <summary>获取频段</summary>
    GetFreqRange,
    /// <summary>设置点频/跳频</summary>
    SetFrequency,
    /// <summary>获取点频/跳频</summary>
    GetFrequency,
    /// <summary>接入Hub</summary>
    SetAntennaHub,
    /// <summary>hub详情</summary>
    GetAntennaHub,
    /// <summary>设置标签日志方式(新版用27)</summary>
    SetTagLog,
    /// <summary>获取标签日志方式</summary>
    GetTagLog,
    /// <summary>通讯Baseband控制</summary>
    SetBaseband,
    /// <summary>获取Baseband控制</summary>
    GetBaseband,
    /// <summary>设置射频模块自动休眠方式</summary>
    SetAutoDormancy,
    /// <summary>获取射频模块自动休眠方式</summary>
    GetAutoDormancy,
    /// <summary>日志控制</summary>
    LogOnOff,

    /// <summary>天线连续工作时长控制</summary>
    SetResidenceTime = 0xe0,
    /// <summary>
    /// Codes from 0xE0 up sit above the inventory and operation codes that are declared later in
    /// this enum. Because those later members all have explicit values, the order of declaration
    /// does not change any code.
    /// </summary>
    GetResidenceTime = 0xe1,
    SetGbBaseband = 0xe2,
    GetGbBaseband = 0xe3,
    SetGjbBaseband = 0xe4,
    GetGjbBaseband = 0xe5,
    SM7AuthResult = 0xF0,
    /// <summary>
    /// 0xFF (255) is the highest value a single byte can hold. The members after this line carry
    /// explicit values, so they do not continue counting from 255.
    /// </summary>
    Stop = 0xff,
    /// <summary>盘存</summary>
    InventoryEpc = 0x10,
    /// <summary>写标签</summary>
    WriteEpc = 0x11,
    /// <summary>锁标签</summary>
    LockEpc,
    /// <summary>销毁标签</summary>
    DestroyEpc,
    /// <summary>QT</summary>
    MonzaQT = 0x14,
    /// <summary>ChangeEAS</summary>
    NXPChangeEAS = 0x15,
    /// <summary>擦除缓存的标签</summary>
    EraseEpc = 0x1B,

    /// <summary>设置自动切换设备号参数</summary>
    MutiMatchSet = 24,
    /// <summary>获取自动切换设备号参数</summary>
    MutiMatchGet = 25,
    /// <summary>读写底层:指令给到底层</summary>
    SuperRW = 26,

    /// <summary>盘存</summary>
    Inventory6b = 0x40,
    /// <summary>写标签</summary>
    Write6b,
    /// <summary>锁标签</summary>
    Lock6b,
    /// <summary>查询标签锁定状态</summary>
    Lock6bGet,

    /// <summary>盘存</summary>
    InventoryGb = 0x50,
    /// <summary>写标签</summary>
    WriteGb,
    /// <summary>锁标签</summary>
    LockGb,
    /// <summary>销毁标签</summary>
    DestroyGb,

    /// <summary>盘存</summary>
    InventoryGJb = 0x60,
    /// <summary>写标签</summary>
    WriteGJb,
    /// <summary>锁标签</summary>
    LockGJb,
    /// <summary>销毁标签</summary>
    DestroyGJb,
    /// <summary>仿真操作SIM</summary>
    EncrySimGJB,

    /// <summary>盘存</summary>
    InventoryTl = 0x70,
    /// <summary>
    /// This is the FM0 variant of InventoryTl and takes the next code, 0x71.
    /// </summary>
    InventoryTlFm0 = 0x71,

    /// <summary>6D EPC GEN2</summary>
    Inventory6d = 0x75,

    /// <summary>混合盘存(暂不支持)</summary>
    InventoryHybrid = 0xa0
  }

  public enum eBaudrate
  {
    bps9600,
    bps19200,
    bps115200,
    bps230400,
    bps460800
  }

  public enum eConnectType
  {
    Rs232,
    Rs485,
    TcpClient,
    UsbHid,

    TcpServer = 4,

    /// <summary>
    /// 0xFF marks the unknown connection type. It is kept apart from the real types 0 to 4.
    /// </summary>
    Unkonw = 0xff
  }

  public enum eConnectionAttemptEventStatusType
  {
    /// <summary>OK</summary>
    OK,
    /// <summary>Reader already connected (see also eMultiplexedMessageType.Repeat)</summary>
    Repeat,
    /// <summary>Client not authenticated, connection will be terminated </summary>
    AuthFailed,
    /// <summary>
    /// Values 3 to 7 are unused, so Timeout is 8 and NoResponse is 9. Status codes are compared by
    /// value, so these numbers must stay fixed.
    /// </summary>
    Timeout = 8,
    NoResponse = 9
  }

  public enum eEncoding
  {
    /// <summary>十六进制</summary>
    Hex,
    Ascii,
    Gbk,
    Utf8
  }

  public enum eEpcWriteArea
  {
    Reserved,
    Epc,
    Tid,
    Userdata
  }

  public enum eFrequencyRange
  {
    /// <summary>920.125MHz-924.875MHz</summary>
    Gb920_925,
    /// <summary>840.125MHz-844.875MHz</summary>
    Gb840_845,
    /// <summary>840.125MHz-844.875MHz and 920.125MHz-924.875MHz</summary>
    Gb840_845_920_925,
    /// <summary>902.75MHz-927.25MHz</summary>
    FCC902_928,
    /// <summary>865.1MHz-867.9MHz</summary>
    ETSI866_868,
    /// <summary>916.8MHz-920.4MHz</summary>
    JP916_8_920_4,
    /// <summary>922.25MHz-927.75MHz</summary>
    TW922_25_927_75,
    /// <summary>923.125MHz-925.125MHz</summary>
    ID923_125_925_125,
    
    RUS866_6_867_4 = 8,
    TEST802_75_998_75 = 9,
    JPLBT_916_8_920_8 = 10,
    AUS_918_25_925_75 = 11,
    KR_917_923_5 = 12,
    RUS1_866_3_867_5 = 13,
    TL_910_1_914_1 = 14
  }

  public enum eGJbWriteArea
  {
    /// <summary>
    /// The codes follow a numbering other than their order of declaration: Epc is 1, Reserved 2,
    /// Userdata 3. Casting by position would give wrong codes.
    /// </summary>
    Reserved = 2,
    Epc = 1,
    Userdata = 3
  }

  public enum eGbWriteArea
  {
    /// <summary>
    /// The GB areas use the high nibble: Epc 0x10, Reserved 0x20, Userdata 0x30. These values match
    /// eParamGbFilterArea, where TID is 0.
    /// </summary>
    Reserved = 0x20,
    Epc = 0x10,
    Userdata = 0x30
  }

  public enum eHubMid
  {
    GetVersion,
    GetSerialParam,
    SetSerialParam,
    ChangeIndex,
  }

  public enum eInventoryMode
  {
    Single,
    Inventory
  }

  public enum eLockArea
  {
    DestroyPassword,
    AcessPassword,
    Epc,
    Tid,
    Userdata
  }

  public enum eLockMode
  {
    Unlock,
    Lock,
    PermanentUnlock,
    PermanentLock
  }

  public enum eParamFilterArea
  {
    /// <summary>
    /// Numbering starts at 1, so EPC is 1, TID 2 and Userdata 3. Zero is not a defined member.
    /// </summary>
    EPC = 1,
    TID,
    Userdata
  }

  public enum eParamGbFilterArea
  {
    EPC = 0x10,
    /// <summary>
    /// TID is 0 here, while in eParamFilterArea EPC is 1 and TID is 2. The filter enums are not
    /// interchangeable by value.
    /// </summary>
    TID = 0,
    Reserved = 0x20,
    Userdata = 0x30
  }

  public enum eParamGJbFilterArea
  {
    /// <summary>
    /// These codes match eGJbWriteArea (Epc 1, Reserved 2, Userdata 3), with TID added as 0.
    /// </summary>
    EPC = 1,
    TID = 0,
    Reserved = 2,
    Userdata = 3
  }

  public enum eParamTidMode
  {
    Auto,
    Fixed
  }

  public enum eRfidProtocol
  {
    ISO18000_6c,
    ISO18000_6b,
    /// <summary>国标GBT 29768-2013</summary>
    GBT_29768_2013,
    /// <summary>国军标GJB 7383.1-2011</summary>
    GJB_7383_1_2011,
    GBT_25340,
    /// <summary>
    /// Pinned to 5, which is also the next value after GBT_25340 at 4. It stays 5 if a member is
    /// inserted above it.
    /// </summary>
    ISO18000_6d = 5
  }

  public enum eTestLogMid
  {
    Rssi,
    RssiOver,
    Auth
  }

  public enum eTestMid
  {
    CarrierWave,

    DCbias,
    DCbiasGet,
    PowerCalibration,
    PowerCalibrationGet,
    VSWRcheck,
    /// <summary>dcbias自动写。须在调试模式下调用方可成功设置</summary>
    DCbiasAuto,
    RssiDetection,
    RssiCalibrationSet,
    RssiCalibrationGet,
    /// <summary>自动写rssi。须在调试模式下调用方可成功设置</summary>
    RssiDetectionAuto,
    /// <summary>
    /// Values 12 to 15 are unused. WorkingModeSet then follows as 17, and the run continues to
    /// DeviceAuth at 29.
    /// </summary>
    SerialNoSet = 16,

    WorkingModeSet,
    WorkingModeGet,
    SetEpcEncryParam,
    GetEpcEncryParam,
    R2000RegisterRW,
    R2000Gain,
    SJCCapacity,
    /// <summary>OPT 20 auto search OPT23's best search location</summary>
    AntAutoPointSearch,
    AntConnectCheck,
    CipherSet,
    DeviceAuth,

    /// <summary>
    /// The Gjb command codes run from 0x20 to 0x2F, ending with GjbACK. The 6C query commands start
    /// at 0x40.
    /// </summary>
    GjbNAK = 0x20,
    GjbREFRESHRN,
    GjbGETRN,
    GjbACCESS,
    GjbREAD,
    GjbWRITE,
    GjbERASE,
    GjbLOCK,
    GjbKILL,
    GjbDIVIDE,
    GjbDISPERSE,
    GjbSHRINK,
    GjbSORT,
    GjbQuery,
    GjbQueryRep,
    GjbACK,

    /// <summary>
    /// The three members after this one are 0x41, 0x42 and 0x43.
    /// </summary>
    _6CQuery = 0x40,
    /// <summary>ISO is 6c same frame</summary>
    _6CSelect_Query_ACK,
    /// <summary>ISO is 6c same frame</summary>
    _6CSelect_Query_QueryRep,
    /// <summary>ISO is 6c different frame</summary>
    _6CSelect_Query,
  }

  public enum eUpgradeMid
  {
    App,
    Baseband,

    #region 应答器
    /// <summary>
    /// App2 is pinned to 2, the value it would take anyway after Baseband at 1.
    /// </summary>
    App2 = 2
    #endregion
  }
}

namespace DrataVel.Reader.Api.DAL
{
  /// <summary>
  /// 盘存状态日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateTagEpcOver(Protocol.Gx.LogBaseEpcOver msg);
  /// <summary>
  /// 盘存状态日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedTagEpcOver(EncapedLogBaseEpcOver msg);

  /// <summary>
  /// 标签上传日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateTagEpcLog(Protocol.Gx.LogBaseEpcInfo msg);
  /// <summary>
  /// 标签上传日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedTagEpcLog(EncapedLogBaseEpcInfo msg);
  /// <summary>
  /// 6B标签上传日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateTag6bLog(Protocol.Gx.LogBase6bInfo msg);
  /// <summary>
  /// 6B标签上传日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedTag6bLog(EncapedLogBase6bInfo msg);

  /// <summary>
  /// 6B盘存状态日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateTag6bOver(Protocol.Gx.LogBase6bOver msg);
  /// <summary>
  /// 6B盘存状态日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedTag6bOver(EncapedLogBase6bOver msg);

  /// <summary>
  /// 国标标签上传日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateTagGbLog(Protocol.Gx.LogBaseGbInfo msg);
  /// <summary>
  /// 国标标签上传日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedTagGbLog(EncapedLogBaseGbInfo msg);

  /// <summary>
  /// 国标盘存状态日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateTagGbOver(Protocol.Gx.LogBaseGbOver msg);
  /// <summary>
  /// 国标盘存状态日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedTagGbOver(EncapedLogBaseGbOver msg);
  /// <summary>
  /// 国标Auth标签上传日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateTagGbAuth(Protocol.Gx.LogBaseGbAuth msg);
  /// <summary>
  /// 国标Auth标签上传日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedTagGbAuth(EncapedLogBaseGbAuth msg);

  /// <summary>
  /// 国军标标签上传日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateTagGJbLog(Protocol.Gx.LogBaseGJbInfo msg);
  /// <summary>
  /// 国军标标签上传日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedTagGJbLog(EncapedLogBaseGJbInfo msg);

  /// <summary>
  /// 国军标盘存状态日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateTagGJbOver(Protocol.Gx.LogBaseGJbOver msg);
  /// <summary>
  /// 国军标盘存状态日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedTagGJbOver(EncapedLogBaseGJbOver msg);

  /// <summary>
  /// 铁标签上传日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateTagTlLog(Protocol.Gx.LogBaseTlInfo msg);
  /// <summary>
  /// 铁标签上传日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedTagTlLog(EncapedLogBaseTlInfo msg);

  /// <summary>
  /// 铁盘存状态日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateTagTlOver(Protocol.Gx.LogBaseTlOver msg);
  /// <summary>
  /// 铁盘存状态日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedTagTlOver(EncapedLogBaseTlOver msg);
  
  /// <summary>
  /// 6D标签上传日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateTag6dLog(Protocol.Gx.LogBase6dInfo msg);
  /// <summary>
  /// 6D标签上传日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedTag6dLog(EncapedLogBase6dInfo msg);
  
  /// <summary>
  /// 6D盘存状态日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateTag6dOver(Protocol.Gx.LogBase6dOver msg);
  /// <summary>
  /// 6D盘存状态日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedTag6dOver(EncapedLogBase6dOver msg);

  /// <summary>
  /// 天线变化状态日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateAntChange(Protocol.Gx.LogBaseAntChange msg);
  /// <summary>
  /// 天线变化状态日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedAntChange(EncapedLogBaseAntChange msg);
  /// <summary>
  /// 天线状态日志
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateAntStatus(Protocol.Gx.LogBaseAntStatus msg);
  /// <summary>
  /// 天线状态日志
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedAntStatus(EncapedLogBaseAntStatus msg);

  /// <summary>
  /// EAS报警回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateNxpEasAlarm(Protocol.Gx.LogBaseNxpEasAlarm msg);
  /// <summary>
  /// EAS报警回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedNxpEasAlarm(EncapedLogBaseNxpEasAlarm msg);

  /// <summary>
  /// Callback for an EPC group statistics report, given in its wrapped form.
  /// </summary>
  public delegate void delegateEncapedTagEpcGroupReport(EncapedLogBaseEpcGroupReport msg);
  /// <summary>
  /// Callback for an EPC group statistics report, given as the raw protocol message.
  /// </summary>
  public delegate void delegateTagEpcGroupReport(Protocol.Gx.LogBaseEpcGroupReport msg);

  /// <summary>
  /// 模块消息GPI开始日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedGpiStart(EncapedLogBaseGpiStart msg);
  /// <summary>
  /// 模块消息GPI开始日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateGpiStart(Protocol.Gx.LogBaseGpiStart msg);

  /// <summary>
  /// 模块消息GPI结束日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedGpiOver(EncapedLogBaseGpiOver msg);
  /// <summary>
  /// 模块消息GPI结束日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateGpiOver(Protocol.Gx.LogBaseGpiOver msg);

  /// <summary>
  /// 模块消息GPI全扫日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedGpiAll(EncapedLogBaseGpiAll msg);
  /// <summary>
  /// 模块消息GPI全扫日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateGpiAll(Protocol.Gx.LogBaseGpiAll msg);

  /// <summary>
  /// 温度超限日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedMcuTemperature(EncapedLogBaseMcuTemperature msg);
  /// <summary>
  /// 温度超限日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateMcuTemperature(Protocol.Gx.LogBaseMcuTemperature msg);

  /// <summary>
  /// RSSI测试日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedRssiLog(EncapedLogTestRssiLog msg);
  /// <summary>
  /// RSSI测试日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateRssiLog(Protocol.Gx.LogTestRssiDetection msg);

  /// <summary>
  /// RSSI执行完毕
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedRssiOver(EncapedLogTestRssiOver msg);
  /// <summary>
  /// RSSI执行完毕
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateRssiOver(Protocol.Gx.LogTestRssiOver msg);

  /// <summary>
  /// 授权测试日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedAuth(EncapedLogTestAuth msg);
  /// <summary>
  /// 授权测试日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateAuth(Protocol.Gx.LogTestAuth msg);

  /// <summary>
  /// Http写日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedHttpUpgradeOver(EncapedLogHttpUpgradeOver msg);
  /// <summary>
  /// Http写日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateHttpUpgradeOver(Protocol.Gx.LogAppHttpUpgradeOver msg);

  /// <summary>
  /// Gpi事件日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateEncapedIoKey(EncapedLogIoKey msg);
  /// <summary>
  /// Gpi事件日志回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateIoKey(Protocol.Gx.LogAppIoKey msg);

  /// <summary>
  /// The two JdChannel callbacks share the event in wrapped and raw form. They pair with
  /// eAppLogMid.JDChannel (33).
  /// </summary>
  public delegate void delegateEncapedJdChannel(EncapedLogJdChannel msg);
  public delegate void delegateJdChannel(Protocol.Gx.LogAppJdChannel msg);
  
  /// <summary>
  /// The two NTransport callbacks pair with eAppLogMid.NTransport (32).
  /// </summary>
  public delegate void delegateEncapedNTransport(EncapedLogNTransport msg);
  public delegate void delegateNTransport(Protocol.Gx.LogAppNTransport msg);

  /// <summary>
  /// 标签缓存发送结束通知
  /// </summary>
  public delegate void delegateCacheOver();

  /// <summary>
  /// Unlike delegateCacheOver, this version passes the reader name, so one handler can serve
  /// several readers.
  /// </summary>
  public delegate void delegateEncapedCacheOver(string readerName);

  /// <summary>
  /// 收到UDP广播回调
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateUdpMulticast(Entity.GMulticast msg);

  /// <summary>
  /// USB HID拔出事件回调
  /// </summary>
  /// <param name="hidGuid"></param>
  public delegate void delegateUsbHidRemoved(string hidGuid);

  /// <summary>
  /// TCP断开回调
  /// </summary>
  /// <param name="readerName"></param>
  public delegate void delegateTcpDisconnected(string readerName);

  /// <summary>
  /// Raised with the GClient of a connection that has been accepted.
  /// </summary>
  public delegate void delegateGClientConnected(GClient client);

}

namespace DrataVel.Reader.Api.DAL.Communication
{
  /// <summary>
  /// 断开
  /// </summary>
  public delegate void delegateDisconnected();

  /// <summary>
  /// 串口断开事件
  /// </summary>
  public delegate void delegateHidRemoved();

  /// <summary>
  /// Signature for the data-sent notification. It carries only an empty EventArgs, with no payload.
  /// </summary>
  public delegate void DataSendEventHandler(object sender, EventArgs args);

  public delegate void DataRecievedEventHandler(object sender, DataRecievedEventArgs args);

  /// <summary>
  /// 得到消息通知
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateMessageReceived(Protocol.Gx.Message msg);
}

namespace DrataVel.Reader.Api.Utils
{
  /// <summary>
  /// SDK日志输出
  /// </summary>
  /// <param name="msg"></param>
  public delegate void delegateApiLog(string msg);
}

namespace RuntimeSupport
{
  internal class RuntimeHelper
  {
    private static bool initialized;
    /// <summary>
    /// NoInlining keeps this empty method as a separate call.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void Initialize()
    {
    }

    /// <summary>
    /// NoInlining on the constructor has the same effect.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public RuntimeHelper()
    {
    }
  }
}

namespace InternalDelegates
{
  /// <summary>
  /// Delegate for a ServerClient that has connected.
  /// </summary>
  internal delegate void ServerClientConnectedHandler(DrataVel.Reader.Api.Implementation.TcpClients.TcpComm client);
}
