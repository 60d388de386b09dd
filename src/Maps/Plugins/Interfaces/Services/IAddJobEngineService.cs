/*
 * Plug-in service for registering job engines, one at a time or as a sequence.
 */
using System.Collections.Generic;
using Maps.Plugins.Interfaces;

namespace Maps.Plugins.Interfaces.Services
{
    public interface IAddJobEngineService
    {
        void AddJobEngine(IJobEngine jobEngine);

        void AddJobEngines(IEnumerable<IJobEngine> jobEngines);
    }
}
