/*
 * Removes queued tile-layer jobs when their layer leaves the project: the constructor subscribes
 * to the watcher's LayerRemoved event, and the handler dequeues every queued job whose tile layer
 * Guid equals the removed layer's Guid.
 */
using System.Collections.Generic;
using Rendario.Applications.Perseus.Base.Interfaces;
using Rendario.Applications.Perseus.Interfaces;

namespace Rendario.Applications.Perseus.App
{
    class AutoDequeueTileSetJobs
    {
        private readonly IJobDirector jobDirector;

        public AutoDequeueTileSetJobs(IProjectManager projectManager, IJobDirector jobDirector, IProjectWatcher projectWatcher)
        {
            this.jobDirector = jobDirector;
            projectWatcher.LayerRemoved+=projectWatcher_LayerRemoved;
        }

        void projectWatcher_LayerRemoved(object sender, LayerRemovedEventArgs e)
        {
            // Matches are collected first and dequeued in a second loop, so DequeueJob is never
            // called while QueuedJobs is still being enumerated.
            List<IJob> removeJobs = new List<IJob>();
            foreach (IJob job in jobDirector.QueuedJobs)
            {
                // Jobs that are not ITileLayerJob stay queued whatever layer was removed.
                if (job is ITileLayerJob)
                {
                    ITileLayerJob tileLayerJob = job as ITileLayerJob;
                    if (tileLayerJob.TileLayerGuid == e.Layer.Guid)
                    {
                        removeJobs.Add(job);
                    }
                }
            }
            foreach (IJob job in removeJobs)
            {
                jobDirector.DequeueJob(job);
            }



        }
    }
}
