using Maps.Plugins.Interfaces;

namespace Rendario.Applications.Perseus.HolderManager
{
    public class HolderDefinitionService
    {
        public HolderDefinitionService(string appDataFullPath)
        {
        }

        public void Initialize(IPluginContainer pluginContainer)
        {
        }
    }
}
