/*
 * Current-project service. After Initialize, it opens a project from a folder and saves it. It
 * raises events when the current project is about to change, when it has changed, and when it is
 * about to be saved.
 */
using System;
using Rendario.Applications.Perseus.Project;

namespace Maps.Plugins.Interfaces.Services
{
    public interface IProjectService
    {
        PerseusProject CurrentProject { get; }

        event EventHandler CurrentProjectChanging;

        event EventHandler<CurrentProjectChangedEventArgs> CurrentProjectChanged;

        event EventHandler<CurrentProjectWillBeSavedEventArgs> CurrentProjectWillBeSaved;

        void Initialize();

        /// <summary>Opens the project kept in the folder and makes it current.</summary>
        void OpenProject(string folder);

        void SaveProject(bool isAutoSave, bool isClosing);
    }
}
