/*
 * Workflow contract, returned by plug-in factories; it declares no members.
 */
namespace Maps.Plugins.Interfaces.Workflow
{
    public interface IWorkflow
    {
    }
}
