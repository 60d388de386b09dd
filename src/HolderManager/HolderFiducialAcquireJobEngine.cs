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
