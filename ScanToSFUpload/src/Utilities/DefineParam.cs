namespace ScanToSFUpload
{
    /// <summary>
    /// Log levels under the names the code uses.
    /// </summary>
    internal static class DefineParam
    {
        internal static class Logging
        {
            public const int LOG_TYPE_ERROR = 1;
            public const int LOG_TYPE_WARN = 2;
            public const int LOG_TYPE_INFO = 3;
        }
    }
}
