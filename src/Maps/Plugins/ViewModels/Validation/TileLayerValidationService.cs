namespace Maps.Plugins.ViewModels.Validation
{
    public class TileLayerValidationService
    {
        public TileLayerValidationService(ITileLayerValidationManager tileLayerValidationManager)
        {
        }
    }
}
