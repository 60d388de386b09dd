// Stand-in for the Enterprise Library logging block (see README.md in this folder).
namespace Microsoft.Practices.EnterpriseLibrary.Logging.Filters
{
    /// <summary>
    /// Decides whether an entry is logged at all.
    /// </summary>
    public abstract class LogFilter
    {
        protected LogFilter(string name)
        {
        }

        public abstract bool Filter(LogEntry log);
    }
}
