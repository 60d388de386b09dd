// Stand-in for work on images and layers (stitching, processing and their files); it is not part of this build (see the top README.md).
using Rendario.Applications.Perseus.Interfaces;

namespace Rendario.Applications.Perseus.Project
{
    public class ProjectWatcher : IProjectWatcher
    {
    }
}
