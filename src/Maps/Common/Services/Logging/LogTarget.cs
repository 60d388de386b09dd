using System;

namespace Maps.Common.Services.Logging
{
    /// <summary>
    /// File is the application's log file; Database is the open project's log.
    /// </summary>
    [Flags]
    public enum LogTarget
    {
        File = 1,
        Database = 2
    }
}
