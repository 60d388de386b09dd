namespace Rendario.Applications.Perseus.App
{
    using System.Collections.Specialized;
    using System.Diagnostics;
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.Logging.Filters;

    /// <summary>
    /// Log filter for EL logging block
    /// </summary>
    [ConfigurationElementType(typeof(CustomLogFilterData))]
    public class PerseusLogFilter : LogFilter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PerseusLogFilter"/> class.
        /// </summary>
        /// <param name="name">Name of a custom log filter</param>
        public PerseusLogFilter(string name)
            : base(name)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PerseusLogFilter"/> class.
        /// </summary>
        /// <param name="nameValuePairs">custom log filter name/value pairs</param>
        public PerseusLogFilter(NameValueCollection nameValuePairs)
        : this("PerseusLogFilter")
        {

        }

        /// <summary>
        /// Filter log entry by log severity level and /or Message. Logs from Sal should have a unique category. 
        /// </summary>
        /// <param name="log">Log entry to filter</param>
        /// <returns>True or false based on the logging level</returns>
        public override bool Filter(LogEntry log)
        {
            // Drops warning entries whose message contains this text; entries of other severities
            // with the same text are still logged.
            if (log.Severity == TraceEventType.Warning && log.Message.Contains("Expression evaluated to null"))
            {
                return false;
            }

            // Drops only entries that are in the "Startup" category and whose "originator"
            // extended property is exactly the string "Sal"; a missing property or null Categories
            // keeps the entry.
            if (log.ExtendedProperties.TryGetValue("originator", out object originatorValue) && log.Categories != null &&
                log.Categories.Contains("Startup") && originatorValue is string originator && originator == "Sal")
            {
                return false;
            }

            // Everything not matched above is passed on to the listeners.
            return true;
        }
    }
}
