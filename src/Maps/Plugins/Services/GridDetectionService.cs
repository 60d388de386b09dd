// Stand-in for work on images and layers (stitching, processing and their files); it is not part of this build (see the top README.md).
using Maps.Plugins.Interfaces.Services;

namespace Maps.Plugins.Services
{
    public class GridDetectionService : IGridDetectionService
    {
    }
}
