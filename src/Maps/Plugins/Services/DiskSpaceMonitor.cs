// Stand-in for work of the stage, holders, tile sets and acquisition jobs; it is not part of this build (see the top README.md).
using Rendario.Applications.Perseus.Interfaces;

namespace Maps.Plugins.Services
{
    public class DiskSpaceMonitor
    {
        public DiskSpaceMonitor(IAcquisitionJobDirector acquisitionJobDirector, IProjectWatcher projectWatcher)
        {
        }

        public void Initialize()
        {
        }
    }
}
