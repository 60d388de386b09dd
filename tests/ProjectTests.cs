/*
 * Builds project folders containing a small Project.xml and opens them, either by a full program
 * run or through the project service. It checks which preview layers become visible, what is saved
 * and logged, and that edits to lists in the user settings are written at once. NewProject and
 * Layer build the XML, and NewApplication creates an application that each test disposes through
 * using.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Maps.Common.PerseusBase;
using Maps.Common.PerseusBase.Settings;
using Maps.Plugins.Interfaces.Services;
using Rendario.Applications.Perseus.App;
using Rendario.Applications.Perseus.ImagePyramidManager;
using Rendario.Applications.Perseus.JobDirector;
using Rendario.Applications.Perseus.Project;
using Xunit;

namespace Maps.Tests
{
    public class ProjectTests
    {
        /// <summary>
        /// Returns a new temporary folder that holds a project named "Demo" with the given layer
        /// groups.
        /// </summary>
        private static string NewProject(string layers)
        {
            string folder = TestServices.NewFolder();
            File.WriteAllText(Path.Combine(folder, "Project.xml"), $"<PerseusProject><DisplayName>Demo</DisplayName><LayerGroups>{layers}</LayerGroups></PerseusProject>");
            return folder;
        }

        /// <summary>
        /// For example, Layer("PreviewLayer", "P") gives
        /// "&lt;PreviewLayer&gt;&lt;DisplayName&gt;P&lt;/DisplayName&gt;&lt;Permissions&gt;None&lt;/Permissions&gt;&lt;/PreviewLayer&gt;".
        /// Every layer starts with the permission None, so any change must come from opening the
        /// project.
        /// </summary>
        private static string Layer(string type, string name, string layers = "")
        {
            return $"<{type}><DisplayName>{name}</DisplayName><Permissions>None</Permissions>{layers}</{type}>";
        }

        /// <summary>
        /// Passes null for most dependencies and uses a fixed null-returning delegate for the
        /// application info.
        /// </summary>
        private static PerseusApplication NewApplication()
        {
            return new PerseusApplication(new AcquisitionJobDirector(null), null, new Rendario.Applications.Perseus.StitchManager.StitchManager(null, null, false),
                new PerseusApplicationInfo(() => null, false), new PerseusImagePyramidManager(null, null, false));
        }

        [Fact]
        public void OpenAndQuit_ThroughTheStart_SavesTheProjectLogsToItAndRemembersIt()
        {
            // One "Preview Layer" group holding two preview layers and one tile layer, all
            // starting at None.
            string folder = NewProject(Layer("LayerGroup", "Preview Layer", "<Layers>" + Layer("PreviewLayer", "P1") + Layer("PreviewLayer", "P2") + Layer("TileLayer", "T") + "</Layers>"));
            var run = new ProgramRun();

            // Passing the folder as the argument opens that project during start.
            string log = run.Run(folder);
            run.Run();

            var layers = XDocument.Load(Path.Combine(folder, "Project.xml")).Descendants("Layers").First().Elements().ToList();
            // Both preview layers are saved as Visible, while the tile layer keeps None.
            Assert.Equal(new[] { "Visible", "Visible", "None" }, layers.Select(layer => layer.Element("Permissions").Value));
            Assert.Contains("Project Demo, Opened From " + folder, log);
            string projectLog = File.ReadAllText(Path.Combine(folder, "ProjectLog.txt"));
            Assert.Contains("Information: Maps 3.0.0.0 x64", projectLog);
            Assert.Contains("Information: License: no licence activated", projectLog);
            Assert.EndsWith("Stop: Closing Project Log." + Environment.NewLine, projectLog);
            // The opened folder is remembered in the user settings of the run's "3.0" application
            // data folder.
            Assert.Contains("<string>" + folder + "</string>", File.ReadAllText(Path.Combine(run.AppData, "3.0", "UserSettings.xml")));
        }

        [Fact]
        public void OpenAProject_MakesThePreviewLayersOfThePreviewLayerGroupVisible()
        {
            var projectService = TestServices.Get<IProjectService>();
            PerseusProject project;
            using (NewApplication())
            {
                projectService.OpenProject(NewProject(
                    Layer("LayerGroup", "Preview Layer", "<Layers>" + Layer("PreviewLayer", "P") + Layer("LayerGroup", "G") + "</Layers>") +
                    Layer("LayerGroup", "Other", "<Layers>" + Layer("PreviewLayer", "Q") + "</Layers>")));
                // The project is kept in a variable before the service is disposed, so its layers
                // can still be read afterwards.
                project = projectService.CurrentProject;
                ((IDisposable)projectService).Dispose();
            }

            var permissions = project.LayerGroups.SelectMany(group => group.Layers.Select(layer => $"{group.DisplayName}/{layer.DisplayName}: {layer.Permissions}"));
            // Only preview layers directly inside the group named "Preview Layer" become visible.
            // The nested group G and the preview layer Q in the group "Other" stay None.
            Assert.Equal(new[] { "Preview Layer/P: Visible", "Preview Layer/G: None", "Other/Q: None" }, permissions);
            // The groups themselves keep None.
            Assert.All(project.LayerGroups, group => Assert.Equal(LayerPermission.None, group.Permissions));
        }

        [Fact]
        public void OpenAFolderWithoutAProject_IsLoggedAndTheProgramGoesOn()
        {
            string folder = TestServices.NewFolder();

            string log = new ProgramRun().Run(folder);

            // The pattern (.|\n)* lets the match span lines, because '.' does not match a newline.
            // The program must still reach shutdown after the error.
            Assert.Matches("Error: Cannot open the project in " + folder + "(.|\n)*Maps Shutdown", log);
        }

        [Fact]
        public void AChangeToTheProjectHistoryOrATemplateList_SavesTheSettings()
        {
            var configuration = TestServices.Get<IConfigurationService>();
            string settingsFile = Path.Combine(configuration.CurrentVersionAppDataFullPath, "UserSettings.xml");
            using (NewApplication())
            {
                // Covers the project history, the template history and the imported templates by
                // version.
                foreach (var list in new[] { configuration.GetSettings<IProjectHistory>().Projects, configuration.GetSettings<ITileSetTemplatesSettings>().TemplatesHistory, configuration.GetSettings<ITileSetTemplatesSettings>().ImportedTemplatesByVersion })
                {
                    string value = Guid.NewGuid().ToString();
                    list.Add(value);
                    // The settings file must contain the new value right after Add, with no
                    // explicit save call.
                    Assert.Contains(value, File.ReadAllText(settingsFile));
                }
            }
        }
    }
}
