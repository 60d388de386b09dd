// Stand-in for work on images and layers (stitching, processing and their files); it is not part of this build (see the top README.md).
using Maps.Plugins.Interfaces;
using Rendario.Applications.Perseus.Interfaces;
using Rendario.Applications.Perseus.Project;

namespace Rendario.Applications.Perseus.ImagePyramidManager
{
    public class PerseusImagePyramidManager : IImagePyramidManager
    {
        public PerseusImagePyramidManager(IProjectWatcher projectWatcher, IPerseusApplicationInfo perseusApplicationInfo, bool startPreview)
        {
        }

        public void Initialize(IPluginContainer pluginContainer)
        {
        }

        public void CurrentProjectChanged(PerseusProject previousProject, PerseusProject currentProject)
        {
        }

        public void CurrentProjectWillBeSaved(PerseusProject project)
        {
        }
    }
}
