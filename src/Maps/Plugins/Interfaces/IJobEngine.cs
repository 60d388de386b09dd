/*
 * Job engine contract; engines reach both job directors through AddJobEngineService.
 */
namespace Maps.Plugins.Interfaces
{
    public interface IJobEngine
    {
    }
}
