// Stand-in for work on images and layers (stitching, processing and their files); it is not part of this build (see the top README.md).
using Maps.Common.PerseusBase.Settings;
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Services;
using Rendario.Applications.Perseus.LayerManager;

namespace Rendario.Applications.Perseus.Plugin.Services
{
    public class ProcessingManager
    {
        public ProcessingManager(IProjectService projectService, LayerManagerService layerManagerService, IProcessingServiceSettings processingServiceSettings, InfoService infoService)
        {
        }

        public void Initialize()
        {
        }
    }
}
