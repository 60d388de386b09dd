/*
 * Job director for processing work; it adds nothing to IJobDirector.
 */
namespace Rendario.Applications.Perseus.Interfaces
{
    public interface IProcessingJobDirector : IJobDirector
    {
    }
}
