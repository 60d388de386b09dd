/*
 * Tile layer validation manager that has only an Initialize call.
 */
namespace Maps.Plugins.ViewModels.Validation
{
    public interface ITileLayerValidationManager
    {
        void Initialize();
    }
}
