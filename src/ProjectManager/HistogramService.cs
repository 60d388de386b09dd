// Stand-in for work on images and layers (stitching, processing and their files); it is not part of this build (see the top README.md).
using Maps.Plugins.Interfaces.Services;
using Rendario.Applications.Perseus.Project;

namespace Rendario.Applications.Perseus.ProjectManager
{
    public class HistogramService : IHistogramService
    {
        public void SerializeContent(PerseusProject project)
        {
        }
    }
}
