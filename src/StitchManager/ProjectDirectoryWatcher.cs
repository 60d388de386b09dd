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
