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
