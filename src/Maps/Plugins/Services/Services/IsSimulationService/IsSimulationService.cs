/*
 * Records that plug-in initialization has finished: the flag starts false, and only
 * MarkPluginsInitialized sets it, with no way to reset it.
 */
using Maps.Plugins.Interfaces.Services.IsSimulationService;

namespace Maps.Plugins.Services.Services.IsSimulationService
{
    public class IsSimulationService : IIsSimulationService
    {
        /// <summary>True once every plug-in has been initialized.</summary>
        public bool ArePluginsInitialized { get; private set; }

        public void MarkPluginsInitialized()
        {
            ArePluginsInitialized = true;
        }
    }
}
