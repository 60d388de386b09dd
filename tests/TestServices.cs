/*
 * A static constructor registers the services that the program's start would register, placing the
 * application data in a fresh temporary folder. The class also acts as the dialog service,
 * recording every message so tests can assert on it. The assembly attribute runs all tests one
 * after another, because they share these static services, the log and the folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Maps.Common.PerseusBase;
using Maps.Common.Services;
using Maps.Plugins.Interfaces.Services.DialogService;
using Maps.Plugins.Services.Services.ApplicationService;
using Rendario.Applications.Perseus.App;
using Rendario.Applications.Perseus.ProjectManager;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Maps.Tests
{
    /// <summary>
    /// The services that the program's start registers, registered once for the tests that run in
    /// this process, with the application data in a folder of the tests' own.
    /// </summary>
    public class TestServices : IDialogService
    {
        public static readonly string AppData;
        public static readonly TestServices Dialogs = new TestServices();

        static TestServices()
        {
            // This must come before AppData is read: on Unix, .NET takes
            // SpecialFolder.ApplicationData from XDG_CONFIG_HOME, so every path below lands in a
            // new temporary folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", NewFolder());
            AppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Brimerel Scientific Maps");
            // Replaces whatever container MapsServices.Current held before.
            MapsServices.Current = new ServiceContainer();
            MapsServices.Current.AddService(Maps.LoggingService.LoggingService.Instance);
            MapsServices.Current.AddService(new ConfigurationService(new Version(3, 0)));
            MapsServices.Current.AddService(Dialogs);
            MapsServices.Current.AddService(new ProjectService(new Version(3, 0), null));
            MapsServices.Current.AddService(new ApplicationService(null));
        }

        /// <summary>
        /// Messages build up across tests until a test clears them, as the PluginTests constructor
        /// does.
        /// </summary>
        public List<string> Messages { get; } = new List<string>();

        /// <summary>
        /// The log is read again on every access, so it reflects everything written so far.
        /// </summary>
        public static string Log => ReadShared(Path.Combine(AppData, "Logs", "Maps.log"));

        /// <summary>A registered service; the first call registers them.</summary>
        public static T Get<T>() where T : class
        {
            return MapsServices.GetService<T>();
        }

        public static string NewFolder()
        {
            // Format "N" gives 32 hex digits without dashes, so every call creates a unique folder
            // under the temp folder's "maps-tests" subfolder.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "maps-tests", Guid.NewGuid().ToString("N"))).FullName;
        }

        public static string ReadShared(string path)
        {
            // FileShare.ReadWrite lets the log be read while the logger still holds it open for
            // writing.
            using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>Writes a plug-in XML file that names one folder.</summary>
        public static void WritePluginXml(string directory, string fileName, string folder, string nameFilter, string interfaceVersion)
        {
            // Creates the directory first if it does not exist yet.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(directory).FullName, fileName),
                $"<Plugin><PluginFolder folder=\"{folder}\" nameFilter=\"{nameFilter}\" interfaceVersion=\"{interfaceVersion}\"/></Plugin>");
        }

        public void ShowUnexpectedError(string message)
        {
            Messages.Add(message);
        }

        public void ShowMessage(string title, string message)
        {
            // The title is dropped; only the message is recorded.
            Messages.Add(message);
        }
    }
}
