using System;

namespace DrataVel.Reader.Api.Utils
{
    public static class DateTimeUtils
    {
        /// <summary>The local time as text, for log lines.</summary>
        public static string Now
        {
            get { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"); }
        }
    }
}
