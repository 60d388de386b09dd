/*
 * Tile layer service, initialized with the plug-in container.
 */
using Maps.Plugins.Interfaces;

namespace Maps.Plugins.Interfaces.Services
{
    public interface ITileLayerService
    {
        void Initialize(IPluginContainer pluginContainer);
    }
}
