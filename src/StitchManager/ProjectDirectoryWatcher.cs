// Stand-in for work on images and layers (stitching, processing and their files); it is not part of this build (see the top README.md).
using Rendario.Applications.Perseus.Interfaces;

namespace Rendario.Applications.Perseus.StitchManager
{
    public class ProjectDirectoryWatcher
    {
        public ProjectDirectoryWatcher(IStitchManager stitchManager, IImagePyramidManager imagePyramidManager, IProjectWatcher projectWatcher)
        {
        }
    }
}
