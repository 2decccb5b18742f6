using DrataVel.Reader.Api.Protocol.Gx;

namespace DrataVel.Reader.Api.DAL
{
    /// <summary>A LogBaseEpcOver report and the name of the reader that sent it.</summary>
    public class EncapedLogBaseEpcOver
    {
        public string reader;
        public LogBaseEpcOver logBaseEpcOver;
    }

    /// <summary>A LogBaseEpcInfo report and the name of the reader that sent it.</summary>
    public class EncapedLogBaseEpcInfo
    {
        public string reader;
        public LogBaseEpcInfo logBaseEpcInfo;
    }

    /// <summary>A LogBase6bInfo report and the name of the reader that sent it.</summary>
    public class EncapedLogBase6bInfo
    {
        public string reader;
        public LogBase6bInfo logBase6bInfo;
    }

    /// <summary>A LogBase6bOver report and the name of the reader that sent it.</summary>
    public class EncapedLogBase6bOver
    {
        public string reader;
        public LogBase6bOver logBase6bOver;
    }

    /// <summary>A LogBaseGbInfo report and the name of the reader that sent it.</summary>
    public class EncapedLogBaseGbInfo
    {
        public string reader;
        public LogBaseGbInfo logBaseGbInfo;
    }

    /// <summary>A LogBaseGbOver report and the name of the reader that sent it.</summary>
    public class EncapedLogBaseGbOver
    {
        public string reader;
        public LogBaseGbOver logBaseGbOver;
    }

    /// <summary>A LogBaseGbAuth report and the name of the reader that sent it.</summary>
    public class EncapedLogBaseGbAuth
    {
        public string reader;
        public LogBaseGbAuth logBaseGbAuth;
    }

    /// <summary>A LogBaseGJbInfo report and the name of the reader that sent it.</summary>
    public class EncapedLogBaseGJbInfo
    {
        public string reader;
        public LogBaseGJbInfo logBaseGJbInfo;
    }

    /// <summary>A LogBaseGJbOver report and the name of the reader that sent it.</summary>
    public class EncapedLogBaseGJbOver
    {
        public string reader;
        public LogBaseGJbOver logBaseGJbOver;
    }

    /// <summary>A LogBaseTlInfo report and the name of the reader that sent it.</summary>
    public class EncapedLogBaseTlInfo
    {
        public string reader;
        public LogBaseTlInfo logBaseTlInfo;
    }

    /// <summary>A LogBaseTlOver report and the name of the reader that sent it.</summary>
    public class EncapedLogBaseTlOver
    {
        public string reader;
        public LogBaseTlOver logBaseTlOver;
    }

    /// <summary>A LogBase6dInfo report and the name of the reader that sent it.</summary>
    public class EncapedLogBase6dInfo
    {
        public string reader;
        public LogBase6dInfo logBase6dInfo;
    }

    /// <summary>A LogBase6dOver report and the name of the reader that sent it.</summary>
    public class EncapedLogBase6dOver
    {
        public string reader;
        public LogBase6dOver logBase6dOver;
    }

    /// <summary>A LogBaseAntChange report and the name of the reader that sent it.</summary>
    public class EncapedLogBaseAntChange
    {
        public string reader;
        public LogBaseAntChange logBaseAntChange;
    }

    /// <summary>A LogBaseAntStatus report and the name of the reader that sent it.</summary>
    public class EncapedLogBaseAntStatus
    {
        public string reader;
        public LogBaseAntStatus logBaseAntStatus;
    }

    /// <summary>A LogBaseNxpEasAlarm report and the name of the reader that sent it.</summary>
    public class EncapedLogBaseNxpEasAlarm
    {
        public string reader;
        public LogBaseNxpEasAlarm logBaseNxpEasAlarm;
    }

    /// <summary>A LogBaseEpcGroupReport report and the name of the reader that sent it.</summary>
    public class EncapedLogBaseEpcGroupReport
    {
        public string reader;
        public LogBaseEpcGroupReport logBaseEpcGroupReport;
    }

    /// <summary>A LogBaseGpiStart report and the name of the reader that sent it.</summary>
    public class EncapedLogBaseGpiStart
    {
        public string reader;
        public LogBaseGpiStart logBaseGpiStart;
    }

    /// <summary>A LogBaseGpiOver report and the name of the reader that sent it.</summary>
    public class EncapedLogBaseGpiOver
    {
        public string reader;
        public LogBaseGpiOver logBaseGpiOver;
    }

    /// <summary>A LogBaseGpiAll report and the name of the reader that sent it.</summary>
    public class EncapedLogBaseGpiAll
    {
        public string reader;
        public LogBaseGpiAll logBaseGpiAll;
    }

    /// <summary>A LogBaseMcuTemperature report and the name of the reader that sent it.</summary>
    public class EncapedLogBaseMcuTemperature
    {
        public string reader;
        public LogBaseMcuTemperature logBaseMcuTemperature;
    }

    /// <summary>A LogTestRssiDetection report and the name of the reader that sent it.</summary>
    public class EncapedLogTestRssiLog
    {
        public string reader;
        public LogTestRssiDetection logTestRssiLog;
    }

    /// <summary>A LogTestRssiOver report and the name of the reader that sent it.</summary>
    public class EncapedLogTestRssiOver
    {
        public string reader;
        public LogTestRssiOver logTestRssiOver;
    }

    /// <summary>A LogTestAuth report and the name of the reader that sent it.</summary>
    public class EncapedLogTestAuth
    {
        public string reader;
        public LogTestAuth logTestAuth;
    }

    /// <summary>A LogAppHttpUpgradeOver report and the name of the reader that sent it.</summary>
    public class EncapedLogHttpUpgradeOver
    {
        public string reader;
        public LogAppHttpUpgradeOver logHttpUpgradeOver;
    }

    /// <summary>A LogAppIoKey report and the name of the reader that sent it.</summary>
    public class EncapedLogIoKey
    {
        public string reader;
        public LogAppIoKey logIoKey;
    }

    /// <summary>A LogAppJdChannel report and the name of the reader that sent it.</summary>
    public class EncapedLogJdChannel
    {
        public string reader;
        public LogAppJdChannel logJdChannel;
    }

    /// <summary>A LogAppNTransport report and the name of the reader that sent it.</summary>
    public class EncapedLogNTransport
    {
        public string reader;
        public LogAppNTransport logNTransport;
    }
}
