using System.Collections.Generic;
using Maps.Plugins.Interfaces;
using Rendario.Applications.Perseus.Interfaces;

namespace Rendario.Applications.Perseus.JobDirector
{
    /// <summary>
    /// What the acquisition and processing directors share: the job managers and job engines they
    /// were handed.
    /// </summary>
    public abstract class JobDirectorBase : IJobDirector
    {
        public List<IJobManager> JobManagers { get; } = new List<IJobManager>();

        public List<IJobEngine> JobEngines { get; } = new List<IJobEngine>();

        public void Initialize()
        {
        }

        public void AddJobManagers(IEnumerable<IJobManager> jobManagers)
        {
            JobManagers.AddRange(jobManagers);
        }

        public void AddJobEngine(IJobEngine jobEngine)
        {
            JobEngines.Add(jobEngine);
        }
    }
}
