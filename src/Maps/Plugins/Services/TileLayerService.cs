// Stand-in for work of the stage, holders, tile sets and acquisition jobs; it is not part of this build (see the top README.md).
using Maps.Common.PerseusBase;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;
using Rendario.Applications.Perseus.Interfaces;

namespace Maps.Plugins.Services
{
    public class TileLayerService : ITileLayerService
    {
        public TileLayerService(ConfigurationProvider configurationProvider, IConfigurationService configurationService, IPerseusApplicationInfo perseusApplicationInfo, IPerseusApplication perseusApplication)
        {
        }

        public void Initialize(IPluginContainer pluginContainer)
        {
        }
    }
}
