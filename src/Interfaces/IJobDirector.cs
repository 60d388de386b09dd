/*
 * Job director contract: an Initialize call and a way to hand it job managers.
 */
using System.Collections.Generic;
using Maps.Plugins.Interfaces;

namespace Rendario.Applications.Perseus.Interfaces
{
    public interface IJobDirector
    {
        void Initialize();

        void AddJobManagers(IEnumerable<IJobManager> jobManagers);
    }
}
