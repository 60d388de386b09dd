/*
 * Carries the project about to be saved; ProjectService raises it before writing the file.
 */
using System;

namespace Rendario.Applications.Perseus.Project
{
    public class CurrentProjectWillBeSavedEventArgs : EventArgs
    {
        public CurrentProjectWillBeSavedEventArgs(PerseusProject currentProject)
        {
            CurrentProject = currentProject;
        }

        public PerseusProject CurrentProject { get; }
    }
}
