/*
 * Loads and writes Project.xml with one shared XmlSerializer. Every change of the current project,
 * including the clear on Dispose, goes through SetCurrentProject, so listeners always get
 * CurrentProjectChanging and then CurrentProjectChanged. History entries are kept in the
 * configuration settings.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Maps.Common.PerseusBase;
using Maps.Common.PerseusBase.Settings;
using Maps.Common.Services;
using Maps.Plugins.Interfaces.Services;
using Rendario.Applications.Perseus.Interfaces;
using Rendario.Applications.Perseus.Project;

namespace Rendario.Applications.Perseus.ProjectManager
{
    /// <summary>
    /// Opens and saves the current project, kept in its folder as one XML file. Disposing it closes
    /// the current project.
    /// </summary>
    public class ProjectService : IProjectService, IDisposable
    {
        public const string ProjectFileName = "Project.xml";
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(PerseusProject));

        public ProjectService(Version version, IPerseusApplication perseusApplication)
        {
        }

        public PerseusProject CurrentProject { get; private set; }

        public event EventHandler CurrentProjectChanging;

        public event EventHandler<CurrentProjectChangedEventArgs> CurrentProjectChanged;

        public event EventHandler<CurrentProjectWillBeSavedEventArgs> CurrentProjectWillBeSaved;

        public void Initialize()
        {
        }

        /// <summary>
        /// Makes the project in the folder current and puts the folder first in the project history.
        /// </summary>
        public void OpenProject(string folder)
        {
            // A full path keeps one form per folder in the history: opening A with history [B, A,
            // C] gives [A, B, C].
            folder = Path.GetFullPath(folder);
            PerseusProject project;
            using (var stream = File.OpenRead(Path.Combine(folder, ProjectFileName)))
            {
                project = (PerseusProject)serializer.Deserialize(stream);
            }

            // Remembered so that SaveProject writes back to the folder the project was read from.
            project.FileSystemLocation = folder;
            // A missing or unreadable file throws before this point, leaving the current project
            // and the history unchanged.
            SetCurrentProject(project);
            // Only the in-memory history list changes; nothing here saves the settings.
            var history = MapsServices.GetService<IConfigurationService>().GetSettings<IProjectHistory>().Projects;
            history.Remove(folder);
            history.Insert(0, folder);
        }

        public void SaveProject(bool isAutoSave, bool isClosing)
        {
            // Raised before writing so that handlers can update the project first. A project must
            // be open, or reading FileSystemLocation below throws.
            CurrentProjectWillBeSaved?.Invoke(this, new CurrentProjectWillBeSavedEventArgs(CurrentProject));
            using (var stream = File.Create(Path.Combine(CurrentProject.FileSystemLocation, ProjectFileName)))
            {
                serializer.Serialize(stream, CurrentProject);
            }
        }

        public void Dispose()
        {
            // A second Dispose raises no events.
            if (CurrentProject != null)
            {
                SetCurrentProject(null);
            }
        }

        private void SetCurrentProject(PerseusProject project)
        {
            // Changing handlers still see the old CurrentProject; Changed handlers get both the
            // old and the new project.
            CurrentProjectChanging?.Invoke(this, EventArgs.Empty);
            var previousProject = CurrentProject;
            CurrentProject = project;
            CurrentProjectChanged?.Invoke(this, new CurrentProjectChangedEventArgs(previousProject, project));
        }
    }
}
