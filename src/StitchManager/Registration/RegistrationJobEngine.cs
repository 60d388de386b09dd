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
