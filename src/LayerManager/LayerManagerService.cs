// Stand-in for work on images and layers (stitching, processing and their files); it is not part of this build (see the top README.md).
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
