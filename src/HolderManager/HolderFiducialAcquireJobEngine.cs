// Stand-in for work of the stage, holders, tile sets and acquisition jobs; it is not part of this build (see the top README.md).
using Maps.Plugins.Interfaces;
using Rendario.Applications.Perseus.Interfaces;

namespace Rendario.Applications.Perseus.HolderManager
{
    public class HolderFiducialAcquireJobEngine : IJobEngine
    {
        public HolderFiducialAcquireJobEngine(IPerseusApplication perseusApplication, IServiceContainer serviceContainer)
        {
        }
    }
}
