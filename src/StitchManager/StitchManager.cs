// Stand-in for work on images and layers (stitching, processing and their files); it is not part of this build (see the top README.md).
using Maps.Common.PerseusBase.Settings;
using Rendario.Applications.Perseus.Interfaces;
using Rendario.Applications.Perseus.Project;

namespace Rendario.Applications.Perseus.StitchManager
{
    public class StitchManager : IStitchManager
    {
        public StitchManager(IPerseusApplication perseusApplication, IStitchingSettings stitchingSettings, bool startStitching)
        {
        }

        public void Initialize()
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
