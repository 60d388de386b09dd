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
