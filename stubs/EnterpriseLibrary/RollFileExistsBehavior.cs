// Stand-in for the Enterprise Library logging block (see README.md in this folder).
namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    /// <summary>What a roll does when the archive name is taken.</summary>
    public enum RollFileExistsBehavior
    {
        Overwrite,
        Increment
    }
}
