// The code's hidden strings: the sources hold only their numbers. These helpers decode nothing;
// each answers with the number as text.

namespace DrataVel.Reader.Api.Protocol.Gx
{
    internal static class StringTable
    {
        internal static string Get(int id)
        {
            return id.ToString();
        }

        internal static T Get<T>(int id)
        {
            return (T)(object)id.ToString();
        }
    }

    internal static class Module
    {
        internal static string GetString(int id)
        {
            return id.ToString();
        }
    }

    internal static class ProtectedStrings
    {
        internal static string Get(int id)
        {
            return id.ToString();
        }
    }

    // Hidden text that the sources hold only as keys: each holder answers with the key's own name.

    internal static class MessageTypeARG
    {
        internal static string rxRx => nameof(rxRx);
        internal static string rxPara => nameof(rxPara);
        internal static string rxFlag => nameof(rxFlag);
        internal static string rxChksum => nameof(rxChksum);
        internal static string rxRspLen => nameof(rxRspLen);
        internal static string rxRspStart => nameof(rxRspStart);
    }

    internal static class RtCodeMsg
    {
        internal static string MsgAppSetEthernetIPv6_OK => nameof(MsgAppSetEthernetIPv6_OK);
        internal static string MsgAppSetEthernetIPv6_ParameterError =>
            nameof(MsgAppSetEthernetIPv6_ParameterError);
        internal static string MsgAppSetGpiTrigger_OK => nameof(MsgAppSetGpiTrigger_OK);
        internal static string MsgAppSetGpiTrigger_ParameterError =>
            nameof(MsgAppSetGpiTrigger_ParameterError);
        internal static string MsgAppSetGpiTrigger_BufferOverExceed =>
            nameof(MsgAppSetGpiTrigger_BufferOverExceed);
    }

    internal static class P11_Const
    {
        internal const string reader_error_hints2 = nameof(reader_error_hints2);
        internal const string reader_error_hints3 = nameof(reader_error_hints3);
        internal const string reader_error_hints8 = nameof(reader_error_hints8);
        internal const string reader_error_hints97 = nameof(reader_error_hints97);
        internal const string reader_error_hints98 = nameof(reader_error_hints98);
        internal const string reader_error_efuse_fail = nameof(reader_error_efuse_fail);
        internal const string reader_error_cmd_time_out = nameof(reader_error_cmd_time_out);
        internal const string reader_error_ops_fail = nameof(reader_error_ops_fail);
        internal const string reader_error_kill_cmd_do_nothing =
            nameof(reader_error_kill_cmd_do_nothing);
        internal const string reader_error_fail_back_read_or_ask_max_expire =
            nameof(reader_error_fail_back_read_or_ask_max_expire);
        internal const string reader_error_ack_fail = nameof(reader_error_ack_fail);
    }

    internal static class ObjectLangUtil
    {
        internal static string GetString(string key)
        {
            return key;
        }
    }
}

namespace OpuluRHZetqXTdyf1L
{
    internal static class GCNd25CPRdC0yfPAAr
    {
        internal static string u5c3j55MfL(int id)
        {
            return id.ToString();
        }
    }
}
