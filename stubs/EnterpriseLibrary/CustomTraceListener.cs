// Stand-in for the Enterprise Library logging block (see README.md in this folder).
namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    using System.Diagnostics;
    using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

    /// <summary>
    /// Base of the listeners that format log entries.
    /// </summary>
    public abstract class CustomTraceListener : TraceListener
    {
        /// <summary>Without a formatter an entry is written as its ToString().</summary>
        public ILogFormatter Formatter { get; set; }
    }
}
