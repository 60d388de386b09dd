// Stand-in for work on images and layers (stitching, processing and their files); it is not part of this build (see the top README.md).
using Maps.Plugins.Interfaces;
using Rendario.Applications.Perseus.Interfaces;
using Maps.Plugins.Services.Stitching;

namespace Rendario.Applications.Perseus.StitchManager
{
    public class StitchJobEngine : IJobEngine
    {
        public StitchJobEngine(IStitchManager stitchManager, StitchingNotificationService stitchingNotificationService)
        {
        }
    }
}
