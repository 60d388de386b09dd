/*
 * Histogram service that serializes its content into a given project.
 */
using Rendario.Applications.Perseus.Project;

namespace Maps.Plugins.Interfaces.Services
{
    public interface IHistogramService
    {
        void SerializeContent(PerseusProject project);
    }
}
