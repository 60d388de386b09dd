using Maps.Plugins.Interfaces;
using Rendario.Applications.Perseus.Interfaces;

namespace Rendario.Applications.Perseus.LayerManager
{
    public class LayerManagerService
    {
        public LayerManagerService(IPerseusApplication perseusApplication, IStitchManager stitchManager, IImagePyramidManager imagePyramidManager)
        {
        }

        public void Initialize(IPluginContainer pluginContainer)
        {
        }
    }
}
