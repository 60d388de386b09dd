/*
 * Job manager contract; job directors receive these through AddJobManagers.
 */
namespace Maps.Plugins.Interfaces
{
    public interface IJobManager
    {
    }
}
