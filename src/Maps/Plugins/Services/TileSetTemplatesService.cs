using Maps.Plugins.Interfaces.Services;

namespace Maps.Plugins.Services
{
    public class TileSetTemplatesService
    {
        public TileSetTemplatesService(ITileLayerService tileLayerService)
        {
        }
    }
}
