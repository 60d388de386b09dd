// Stand-in for the Enterprise Library logging block (see README.md in this folder).
namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    /// <summary>Configuration data type of a custom trace listener.</summary>
    public class CustomTraceListenerData
    {
    }
}
