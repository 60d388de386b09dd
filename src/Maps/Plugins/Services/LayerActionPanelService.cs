using Maps.Plugins.Services.Services.ApplicationService;
using Rendario.Applications.Perseus.LayerManager;

namespace Maps.Plugins.Services
{
    public class LayerActionPanelService
    {
        public LayerActionPanelService(LayerManagerService layerManagerService, SelectionService selectionService, ApplicationService applicationService)
        {
        }
    }
}
