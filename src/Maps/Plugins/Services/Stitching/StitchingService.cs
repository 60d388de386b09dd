using Rendario.Applications.Perseus.Interfaces;

namespace Maps.Plugins.Services.Stitching
{
    public class StitchingService
    {
        public StitchingService(IPerseusApplication perseusApplication)
        {
        }

        public void Initialize()
        {
        }
    }
}
