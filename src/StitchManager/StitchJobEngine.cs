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
