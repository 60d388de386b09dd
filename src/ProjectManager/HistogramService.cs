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
