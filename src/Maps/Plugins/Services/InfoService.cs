using Maps.Plugins.Interfaces.Services;
using Rendario.Applications.Perseus.LayerManager;

namespace Maps.Plugins.Services
{
    public class InfoService
    {
        public InfoService(IProjectService projectService, LayerManagerService layerManagerService)
        {
        }
    }
}
