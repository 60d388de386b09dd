/*
 * Runs the program with the offline plug-in and checks the exit code and the key log lines from
 * start to shutdown. It also checks the -offlineViewer flag, the failed start when the offline
 * plug-in assembly is missing, and that AddJobEngineService hands every engine to both job
 * directors.
 */
using System.IO;
using Maps.Plugins.Interfaces;
using Rendario.Applications.Perseus.ImagePyramidManager;
using Rendario.Applications.Perseus.JobDirector;
using Rendario.Applications.Perseus.JobDirector.Services;
using Xunit;

namespace Maps.Tests
{
    public class StartTests
    {
        [Fact]
        public void OfflineStart_LogsStartupKeyLinesAndShutdown()
        {
            var run = new ProgramRun();

            string log = run.Run();

            // A normal offline run ends with exit code 0.
            Assert.Equal(0, run.ExitCode);
            foreach (var line in new[]
            {
                "Maps Startup", "Launched by user: ",
                "Plugin 'Offline' version: 3.0.0.0 (type Rendario.Applications.Perseus.Plugin.Offline.OfflinePluginFactory) loaded",
                "(type Rendario.Applications.Perseus.Plugin.Offline.OfflinePluginFactory) initialized",
                "(type Rendario.Applications.Perseus.Plugin.Offline.OfflinePluginFactory) is active",
                "Maps 3.0.0.0 x64", "Platform PluginGuid: " + ProgramRun.OfflinePluginGuid + ", IsConnected: False, Model: Offline",
                "Logical Processors: ", "License: no licence activated", "Usage tracking for 'Offline'",
                "Startup complete.", "Application ready", "Maps Shutdown"
            })
            {
                Assert.Contains(line, log);
            }

            // The memory figure must start with a digit from 1 to 9, so a reading of zero fails,
            // while the page file size may be zero.
            Assert.Matches(@"Physical Memory: [1-9][0-9.]* GB, Page File Size: [0-9.]+ GB", log);
        }

        [Fact]
        public void OfflineViewerFlag_MakesThePlatformTheOfflineViewer()
        {
            string log = new ProgramRun().Run("-offlineViewer");

            Assert.Contains("Usage tracking for 'Offline Viewer'", log);
        }

        [Fact]
        public void WithoutTheOfflinePlugin_TheStartStops()
        {
            var run = new ProgramRun();
            // Removes the offline plug-in assembly from this run's own folder only.
            File.Delete(Path.Combine(run.Folder, "Maps.Offline.Plugin.dll"));

            string log = run.Run();

            // The start must fail with a nonzero exit code and must never reach "Application
            // ready".
            Assert.NotEqual(0, run.ExitCode);
            Assert.Contains("Cannot initialize plugins.", log);
            Assert.Contains("Plugin " + ProgramRun.OfflinePluginGuid + " not found.", log);
            Assert.DoesNotContain("Application ready", log);
        }

        [Fact]
        public void AddJobEngineService_HandsEveryEngineToBothDirectors()
        {
            var acquisition = new AcquisitionJobDirector(null);
            var processing = new ProcessingJobDirector(null);
            // Two separate DeepFocus engine instances: both must be kept, so equal types are not
            // merged.
            var engines = new IJobEngine[] { new DeepFocusJobEngine(), new MipJobEngine(), new DeepFocusJobEngine() };
            var service = new AddJobEngineService(acquisition, processing);

            service.AddJobEngine(engines[0]);
            // Engines added one at a time and in a batch must end up in one list, in the order
            // they were added.
            service.AddJobEngines(new[] { engines[1], engines[2] });

            Assert.Equal(engines, acquisition.JobEngines);
            Assert.Equal(engines, processing.JobEngines);
        }
    }
}
