/*
 * Implements the plug-in service for registering job engines by forwarding each engine, in order,
 * to the acquisition director and then to the processing director it was built with. AddJobEngines
 * only loops over AddJobEngine, so both directors get the engines in the sequence's order.
 */
using System.Collections.Generic;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;

namespace Rendario.Applications.Perseus.JobDirector.Services
{
    /// <summary>
    /// Hands every job engine to both directors.
    /// </summary>
    public class AddJobEngineService : IAddJobEngineService
    {
        private readonly AcquisitionJobDirector acquisitionJobDirector;
        private readonly ProcessingJobDirector processingJobDirector;

        public AddJobEngineService(AcquisitionJobDirector acquisitionJobDirector, ProcessingJobDirector processingJobDirector)
        {
            this.acquisitionJobDirector = acquisitionJobDirector;
            this.processingJobDirector = processingJobDirector;
        }

        public void AddJobEngine(IJobEngine jobEngine)
        {
            // The acquisition director gets the engine first; if that call throws, the processing
            // director never receives it.
            acquisitionJobDirector.AddJobEngine(jobEngine);
            processingJobDirector.AddJobEngine(jobEngine);
        }

        public void AddJobEngines(IEnumerable<IJobEngine> jobEngines)
        {
            // The sequence is enumerated once; a null sequence throws here.
            foreach (var jobEngine in jobEngines)
            {
                AddJobEngine(jobEngine);
            }
        }
    }
}
