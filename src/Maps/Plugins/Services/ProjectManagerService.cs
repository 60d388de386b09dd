using Maps.Common.PerseusBase.Settings;
using Rendario.Applications.Perseus.Interfaces;

namespace Maps.Plugins.Services
{
    public class ProjectManagerService
    {
        public ProjectManagerService(IProjectWatcher projectWatcher, IProjectHistory projectHistory)
        {
        }
    }
}
