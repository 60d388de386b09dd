// Stand-in for work on images and layers (stitching, processing and their files); it is not part of this build (see the top README.md).
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;
using Rendario.Applications.Perseus.Interfaces;

namespace Rendario.Applications.Perseus.StitchManager.Registration
{
    public class RegistrationJobEngine : IJobEngine
    {
        public RegistrationJobEngine(IStitchManager stitchManager, IProjectService projectService)
        {
        }
    }
}
