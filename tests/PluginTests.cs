using System;
using System.IO;
using System.Linq;
using Maps.Plugins.Interfaces;
using Rendario.Applications.Perseus.App;
using Rendario.Applications.Perseus.Project;
using Xunit;

namespace Maps.Tests
{
    public class PluginTests
    {
        /// <summary>
        /// The offline plug-in is expected first in every container.
        /// </summary>
        private static readonly Guid Offline = new Guid(ProgramRun.OfflinePluginGuid);
        /// <summary>
        /// XML files name this folder so that the container finds the test plug-ins in
        /// Maps.Tests.dll.
        /// </summary>
        private static readonly string ProgramFolder = Path.GetDirectoryName(typeof(PluginContainer).Assembly.Location);
        /// <summary>
        /// Plug-in XML files are read from this folder under the tests' own application data.
        /// </summary>
        private static readonly string XmlFolder = Path.Combine(TestServices.AppData, "MapsPlugins");

        public PluginTests()
        {
            if (Directory.Exists(XmlFolder))
            {
                Directory.Delete(XmlFolder, true);
            }

            TestServices.Dialogs.Messages.Clear();
        }

        [Fact]
        public void OnlineStart_MakesTheMicroscopeStandInActive_UnlessDefaultPluginsOnly()
        {
            var run = new ProgramRun();
            run.InstallTemStandIn();

            string log = run.Run();

            Assert.Contains("Plugin 'TEM stand-in' version: 3.0.0.0 (type Rendario.Applications.Perseus.Plugin.TEM.Manager.TemPluginFactory) is active", log);
            Assert.Contains("IsConnected: True, Model: TEM Stand-in, Version: 1.0", log);
            Assert.Contains("Usage tracking for 'TEM Stand-in'", log);
            Assert.DoesNotContain("Failed to properly load in tem plugin configuration file", log);
            // With -defaultPluginsOnly the XML files are ignored, so the offline plug-in is the
            // active one.
            Assert.Contains("(type Rendario.Applications.Perseus.Plugin.Offline.OfflinePluginFactory) is active", run.Run("-defaultPluginsOnly"));
        }

        [Fact]
        public void XmlFiles_AddTheirFolder_UnlessMalformed_OrDefaultPluginsOnly()
        {
            TestServices.WritePluginXml(XmlFolder, "a.xml", "plugins", "*.dll", "1.0");
            // This file has no folder attribute, so it must be reported in the log and add
            // nothing, which leaves the folder from a.xml as the only one.
            File.WriteAllText(Path.Combine(XmlFolder, "b.xml"), "<Plugin><PluginFolder nameFilter=\"*.dll\"/></Plugin>");
            var configuration = PluginSystemConfiguration.CreateDefaultConfiguration();

            var folder = Assert.Single(configuration.GetPluginFolders(false));

            Assert.Equal(("plugins", "*.dll", "1.0"), (folder.Folder, folder.NameFilter, folder.InterfaceVersion));
            Assert.Contains("b.xml:\r\nXML Plugin\\PluginFolder \"folder\" attribute not specified.", TestServices.Log);
            // Passing true asks for default plug-ins only, so no XML folder is returned.
            Assert.Empty(configuration.GetPluginFolders(true));
        }

        [Fact]
        public void FoldersOfAnotherInterfaceVersion_AreSkipped_AndMissingFolders_Reported()
        {
            // The interface version "1.0.0" does not match "1.0", so this folder is skipped even
            // though it holds the test plug-ins.
            TestServices.WritePluginXml(XmlFolder, "a.xml", ProgramFolder, "Maps.Tests.dll", "1.0.0");
            // The relative name "missing" is resolved against the program folder, as the expected
            // message shows.
            TestServices.WritePluginXml(XmlFolder, "b.xml", "missing", "*.dll", "1.0");

            var container = PluginContainer.CreatePluginContainer(false);

            Assert.Equal(new[] { Offline }, container.Plugins.Keys.Cast<Guid>());
            Assert.Equal("Plugin folder " + Path.Combine(ProgramFolder, "missing") + " not found.", Assert.Single(TestServices.Dialogs.Messages));
        }

        [Fact]
        public void Plugins_AreAcceptedOnceTheirDependenciesAre_AndInitializedAfterThem_SkippingAbsentOrNullOnes()
        {
            TestServices.WritePluginXml(XmlFolder, "a.xml", ProgramFolder, "Maps.Tests.dll", "1.0");

            var container = PluginContainer.CreatePluginContainer(false);

            // C depends on the offline plug-in only, so it comes right after it. B follows C and A
            // follows B. D is rejected, and E, with its null list, is still accepted.
            Assert.Equal(new[] { Offline, TestPlugin.C, TestPlugin.E, TestPlugin.B, TestPlugin.A }, container.Plugins.Keys.Cast<Guid>());
            // Only D is reported, naming its missing dependency Guid.Empty.
            Assert.Contains("PluginD (missing  " + Guid.Empty + ")", Assert.Single(TestServices.Dialogs.Messages));
        }

        [Fact]
        public void LookUps_ThrowForAnUnknownPlugin_FindNothingForTheDeprecatedOne_AndServeTileLayersByPlugin()
        {
            TestServices.WritePluginXml(XmlFolder, "a.xml", ProgramFolder, "Maps.Tests.dll", "1.0");
            var container = (PluginContainer)PluginContainer.CreatePluginContainer(false);
            // The container treats this plug-in Guid as deprecated: lookups for it give null or an
            // empty result instead of throwing.
            var deprecated = new Guid("4563C25C-A20C-4290-A421-DDE35F58692C");

            Assert.Throws<Exception>(() => container.GetService<IMicroscopeManager>(Guid.NewGuid()));
            // ToList makes any deferred enumeration run inside the lambda, so its exception is
            // caught by Assert.Throws.
            Assert.Throws<Exception>(() => container.GetServices<IMicroscopeManager>(Guid.NewGuid()).ToList());
            Assert.Null(container.GetService<IMicroscopeManager>(deprecated));
            Assert.Empty(container.GetServices<IMicroscopeManager>(deprecated));
            // The tile layer manager is chosen through CanServe, which matches the layer's
            // PluginGuid, so a layer of C is served by PluginC.
            Assert.IsType<PluginC>(container.GetTileLayerManager(new TileLayer { Guid = Guid.NewGuid(), PluginGuid = TestPlugin.C }));
            Assert.Null(container.GetTileLayerManager(new TileLayer { Guid = Guid.NewGuid(), PluginGuid = Guid.NewGuid() }));
        }
    }
}
