/*
 * Carries the previous and the new current project. Either may be null, since ProjectService
 * passes null on the first open and on Dispose.
 */
using System;

namespace Rendario.Applications.Perseus.Project
{
    public class CurrentProjectChangedEventArgs : EventArgs
    {
        public CurrentProjectChangedEventArgs(PerseusProject previousProject, PerseusProject currentProject)
        {
            PreviousProject = previousProject;
            CurrentProject = currentProject;
        }

        public PerseusProject PreviousProject { get; }

        public PerseusProject CurrentProject { get; }
    }
}
