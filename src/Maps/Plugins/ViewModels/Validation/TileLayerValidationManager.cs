using Rendario.Applications.Perseus.Interfaces;

namespace Maps.Plugins.ViewModels.Validation
{
    public class TileLayerValidationManager : ITileLayerValidationManager
    {
        public TileLayerValidationManager(IServiceContainer serviceContainer)
        {
        }

        public void Initialize()
        {
        }
    }
}
