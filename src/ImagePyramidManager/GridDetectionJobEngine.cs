using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;

namespace Rendario.Applications.Perseus.ImagePyramidManager
{
    public class GridDetectionJobEngine : IJobEngine
    {
        public GridDetectionJobEngine(IApplicationService applicationService, IGridDetectionService gridDetectionService)
        {
        }
    }
}
