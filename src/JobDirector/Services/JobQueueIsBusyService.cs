using System.Collections.Generic;
using Rendario.Applications.Perseus.Interfaces;

namespace Rendario.Applications.Perseus.JobDirector.Services
{
    public class JobQueueIsBusyService
    {
        public JobQueueIsBusyService(List<IJobDirector> jobDirectors)
        {
        }
    }
}
