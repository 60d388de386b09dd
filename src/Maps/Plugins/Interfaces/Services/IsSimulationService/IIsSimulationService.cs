/*
 * Lets the host mark that all plug-ins have been initialized.
 */
namespace Maps.Plugins.Interfaces.Services.IsSimulationService
{
    public interface IIsSimulationService
    {
        void MarkPluginsInitialized();
    }
}
