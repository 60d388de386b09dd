// Stand-in for the Enterprise Library logging block (see README.md in this folder).
namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using Microsoft.Practices.EnterpriseLibrary.Logging.Filters;

    /// <summary>
    /// Passes each entry that every filter lets through to the listeners of its categories, each
    /// listener once.
    /// </summary>
    public class LogWriter
    {
        private readonly IEnumerable<LogFilter> filters;
        private readonly IDictionary<string, IEnumerable<TraceListener>> traceSources;

        public LogWriter(IEnumerable<LogFilter> filters, IDictionary<string, IEnumerable<TraceListener>> traceSources)
        {
            this.filters = filters;
            this.traceSources = traceSources;
        }

        public void Write(LogEntry log)
        {
            if (!filters.All(filter => filter.Filter(log)))
            {
                return;
            }

            var listeners = log.Categories.Where(traceSources.ContainsKey).SelectMany(category => traceSources[category]).Distinct();
            lock (this)
            {
                foreach (var listener in listeners)
                {
                    listener.TraceData(null, string.Empty, log.Severity, 0, log);
                }
            }
        }
    }
}
