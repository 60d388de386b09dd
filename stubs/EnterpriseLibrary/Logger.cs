// Stand-in for the Enterprise Library logging block (see README.md in this folder).
namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    using System;

    /// <summary>
    /// Static entry point: writes through the writer that the application set up.
    /// </summary>
    public static class Logger
    {
        private static LogWriter writer;

        public static void SetLogWriter(LogWriter logWriter)
        {
            writer = logWriter;
        }

        public static void Write(LogEntry log)
        {
            if (writer == null)
            {
                throw new InvalidOperationException("The log writer has not been set.");
            }

            writer.Write(log);
        }
    }
}
