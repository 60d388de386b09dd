using Maps.Plugins.Interfaces;
using Rendario.Applications.Perseus.Interfaces;

namespace Rendario.Applications.Perseus.HolderManager
{
    public class HolderService
    {
        public HolderService(IProjectWatcher projectWatcher)
        {
        }

        public void Initialize(IPluginContainer pluginContainer)
        {
        }
    }
}
