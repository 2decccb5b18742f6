namespace DrataVel.Reader.Api.Utils

{
    /// <summary>
    /// 日志类型
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// 信息
        /// </summary>
        I = 0,
        /// <summary>
        /// 调试
        /// </summary>
        D,
        /// <summary>
        /// 错误
        /// </summary>
        E,
    };
}
