// Stand-in for work of the stage, holders, tile sets and acquisition jobs; it is not part of this build (see the top README.md).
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
