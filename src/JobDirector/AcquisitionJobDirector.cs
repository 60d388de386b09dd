/*
 * Acquisition job director; apart from its constructor, all of its behavior comes from
 * JobDirectorBase.
 */
using Rendario.Applications.Perseus.Interfaces;

namespace Rendario.Applications.Perseus.JobDirector
{
    public class AcquisitionJobDirector : JobDirectorBase, IAcquisitionJobDirector
    {
        public AcquisitionJobDirector(IPerseusApplication perseusApplication)
        {
        }
    }
}
