// Stand-in for the Enterprise Library logging block (see README.md in this folder).
namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// One log message with its severity, the categories that route it and its extra properties.
    /// </summary>
    public class LogEntry
    {
        public string Message { get; set; } = string.Empty;

        public TraceEventType Severity { get; set; } = TraceEventType.Information;

        public ICollection<string> Categories { get; set; } = new List<string>();

        public IDictionary<string, object> ExtendedProperties { get; set; } = new Dictionary<string, object>();

        public DateTime TimeStamp { get; } = DateTime.Now;

        public override string ToString()
        {
            return $"{TimeStamp:yyyy-MM-dd HH:mm:ss.fff} {Severity}: {Message}";
        }
    }
}
