/*
 * Job director for acquisition work; it adds nothing to IJobDirector.
 */
namespace Rendario.Applications.Perseus.Interfaces
{
    public interface IAcquisitionJobDirector : IJobDirector
    {
    }
}
