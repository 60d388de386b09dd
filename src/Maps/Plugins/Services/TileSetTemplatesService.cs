// Stand-in for work of the stage, holders, tile sets and acquisition jobs; it is not part of this build (see the top README.md).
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
