/*
 * Builds and runs the application core. The main constructor registers base services in the shared
 * MapsServices container and creates the job directors, the pyramid, analysis and stitch managers,
 * and the stitch and MIP job engines. It then hooks project and settings events. Initialize must
 * be called next: it registers the remaining services and job engines, loads and initializes
 * plugins, picks the active microscope manager with its matching plugin managers, and logs key
 * system facts. Project-changed and will-be-saved events are passed on to the stitch and pyramid
 * managers. Quit saves and disposes services; Dispose detaches the handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ComponentModel.Composition;
using System.Management;
using System.Reflection;
using System.Security.Principal;

using Rendario.Applications.Common.Services.PerformanceLoggingService;
using Rendario.Applications.Perseus.AnalysisManager;
using Rendario.Applications.Perseus.App;
using Rendario.Applications.Perseus.Interfaces;
using Rendario.Applications.Perseus.JobDirector;
using Rendario.Applications.Perseus.JobDirector.Services;
using Rendario.Applications.Perseus.StitchManager;
using Rendario.Applications.Perseus.Plugin.Services;
using Rendario.Applications.Perseus.Project;
using Rendario.Applications.Perseus.ProjectManager;
using Rendario.Applications.Perseus.LayerManager;
using Rendario.Applications.Perseus.HolderManager;
using Rendario.Applications.Perseus.StitchManager.Registration;
using Rendario.Applications.Perseus.ImagePyramidManager;

using Maps.Common.LUT;
using Maps.Common.OpenCV;
using Maps.Common.PerseusBase;
using Maps.Common.PerseusBase.Settings;
using Maps.Common.Services;
using Maps.Common.Services.Logging;
using Maps.Common.Services.Metadata;
using Maps.Common.Utils;
using Maps.Licensing;
using Maps.Licensing.Interfaces;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Interfaces.Services.DialogService;
using Maps.Plugins.Services;
using Maps.Plugins.Services.AnalyticsService;
using Maps.Plugins.Services.AutoUpdateService;
using Maps.Plugins.Services.BugReportService;
using Maps.Plugins.Services.DataImportService;
using Maps.Plugins.Services.InternetService;
using Maps.Plugins.Services.JobControl;
using Maps.Plugins.Services.NotificationsService;
using Maps.Plugins.Services.Services.ApplicationService;
using Maps.Plugins.Services.Services.JobEstimationStatisticsService;
using Maps.Plugins.Services.Services.TfsDataReaderService;
using Maps.Plugins.Services.Stitching;
using Maps.Plugins.Services.TileLayerSyncService;
using Maps.Plugins.ViewModels.Messaging;
using Maps.Plugins.ViewModels.Validation;
using Maps.Plugins.Views.Services.ScreenSaverService;
using Maps.LoggingService;

namespace Rendario.Applications.Perseus.App
{
    /// <summary>
    /// Serves as the application object handed to directors, managers and services (the main
    /// constructor also registers it in the container). Its public managers are set by whichever
    /// constructor runs; members a constructor does not assign stay null.
    /// </summary>
    public class PerseusApplication : Interfaces.IPerseusApplication, IDisposable
    {
        /// <summary>
        /// Kept as the concrete type so Initialize can call Initialize(PluginContainer) on it and
        /// Dispose can dispose it directly.
        /// </summary>
        private readonly MipJobEngine mipJobEngine;
        private readonly IJobEngine stitchJobEngine;
        /// <summary>
        /// Stays null until Initialize, because its constructor resolves services that
        /// CreateServices registers.
        /// </summary>
        private IJobEngine gridDetectionJobEngine;
        /// <summary>
        /// This field and the next three are assigned in CreateServices and used again in
        /// Initialize, so they are null before Initialize runs.
        /// </summary>
        private LayerManagerService layerManagerService;
        private HolderDefinitionService holderDefinitionService;
        private HolderService holderService;
        private Plugin.Services.ProcessingManager processingManager;

        public IAcquisitionJobDirector AcquisitionJobDirector { get; }
        public IProcessingJobDirector ProcessingJobDirector { get; }
        public IMicroscopeManager ActiveMicroscopeManager { get; private set; }

        /// <summary>
        /// Read from the "OfflinePluginGuid" app setting in the main constructor only; the other
        /// constructors leave it as Guid.Empty.
        /// </summary>
        private readonly Guid offlinePluginGuid;
        /// <summary>
        /// True whenever the active manager's plugin GUID differs from the configured offline GUID,
        /// so this reads ActiveMicroscopeManager on every call.
        /// </summary>
        public bool IsOnline { get { return ActiveMicroscopeManager.PluginGuid != offlinePluginGuid; } }
        /// <summary>
        /// Compared with ordinal, case-sensitive string equality in GetPreviewLayerGroup.
        /// </summary>
        private const string PreviewLayerName = "Preview Layer";

        public IProjectWatcher ProjectWatcher { get; }
        public IImagePyramidManager ImagePyramidManager { get; }
        public IStitchManager StitchManager { get; }
        public IImageAnalysisManager ImageAnalysisManager { get; }

        public IServiceContainer ServiceContainer { get; }

        public IPluginContainer PluginContainer { get; private set; }
        public ITileLayerValidationManager TileLayerValidationManager { get; }
        public IPerseusApplicationInfo PerseusApplicationInfo { get; }


        public event EventHandler Closing;
        public event EventHandler Started;

        /// <summary>
        /// These properties resolve the service from MapsServices on every access rather than
        /// caching it, so a service registered after construction is still found.
        /// </summary>
        private ILicenseService licenseService => MapsServices.GetService<ILicenseService>();
        private ILoggingService loggingService => MapsServices.GetService<ILoggingService>();
        private IHistogramService histogramService => MapsServices.GetService<IHistogramService>();
        private ITileLayerService tileLayerService => MapsServices.GetService<ITileLayerService>();
        private IConfigurationService configurationService => MapsServices.GetService<IConfigurationService>();
        private IProjectService projectService => MapsServices.GetService<IProjectService>();
        private IProjectAutoSaveService projectAutoSaveService => MapsServices.GetService<IProjectAutoSaveService>();
        private Maps.UsageTracking.IRevulyticsService revulyticsService => MapsServices.GetService<Maps.UsageTracking.IRevulyticsService>();

        /// <summary>
        /// Filled during Initialize. It is written to file and database at startup, and to the
        /// database only each time a project is opened.
        /// </summary>
        readonly List<string> keyLogStrings = new List<string>();

        #region initialization

        /// <summary>
        /// Order matters here: PerseusApplicationInfo and ServiceContainer must exist before
        /// CreateBaseServices, and the license service it registers is queried just below to decide
        /// whether preview and stitching start.
        /// </summary>
        public PerseusApplication(bool startOfflineViewer, bool isLaunchedByUiAutomation)
        {
            Log.Info("=============== Maps Startup ===============");
            Log.Info("Launched by user: " + WindowsIdentity.GetCurrent().Name);
            // The lambda lets the info object read whichever microscope manager is active later,
            // since none is chosen until InitializePlugins.
            this.PerseusApplicationInfo = new PerseusApplicationInfo(() => ActiveMicroscopeManager, startOfflineViewer);
            ServiceContainer = MapsServices.Current;

            CreateBaseServices(startOfflineViewer, isLaunchedByUiAutomation);

            ProjectWatcher = new ProjectWatcher();
            AcquisitionJobDirector = new AcquisitionJobDirector(this);
            ProcessingJobDirector = new ProcessingJobDirector(this);

            // Both flags use the same test: true when the TEM plugin's config says Online or the
            // PlatformStitching license is activated.
            bool startPreview = IsTemPluginActive() || licenseService.GetLicense(LicenseOptionName.PlatformStitching).IsActivated;
            bool startStitching = IsTemPluginActive() || licenseService.GetLicense(LicenseOptionName.PlatformStitching).IsActivated;
            this.ImagePyramidManager = new PerseusImagePyramidManager(ProjectWatcher, PerseusApplicationInfo, startPreview);
            // Registered before the stitch manager and services are built, so they can resolve the
            // pyramid manager from the container.
            ServiceContainer.AddService(ImagePyramidManager);

            ImageAnalysisManager = new ImageAnalysisManager(this);

            this.StitchManager = new StitchManager.StitchManager(this, configurationService.GetSettings<IStitchingSettings>(), startStitching);
            TileLayerValidationManager = new TileLayerValidationManager(ServiceContainer);

            // One instance is shared by the container and the stitch job engine, so notifications
            // raised by the engine reach container consumers.
            var stitchingNotificationService = new StitchingNotificationService();
            ServiceContainer.AddService(stitchingNotificationService);

            this.stitchJobEngine = new StitchJobEngine(this.StitchManager, stitchingNotificationService);
            this.mipJobEngine = new MipJobEngine();

            // The instance is not stored; only its constructor runs here, with the stitch manager,
            // pyramid manager and project watcher.
            new ProjectDirectoryWatcher(this.StitchManager, this.ImagePyramidManager, ProjectWatcher);
            // Guid.Parse throws if the setting is missing or malformed, which aborts construction.
            this.offlinePluginGuid = Guid.Parse(ConfigurationManager.AppSettings["OfflinePluginGuid"]);

            PrivateInitialize();
        }

        /// <summary>
        /// Builds from supplied collaborators without creating base services; ServiceContainer,
        /// PerseusApplicationInfo, ImagePyramidManager and ProcessingJobDirector stay null, and
        /// offlinePluginGuid stays Guid.Empty.
        /// </summary>
        public PerseusApplication(IAcquisitionJobDirector acqJobDirector, IMicroscopeManager microscopeManager, IStitchManager stitchManager)
        {
            AcquisitionJobDirector = acqJobDirector;
            ActiveMicroscopeManager = microscopeManager;
            this.StitchManager = stitchManager;
            ProjectWatcher = new ProjectWatcher();

            PrivateInitialize();
        }

        /// <summary>
        /// Like the previous constructor, but it also takes the info object and pyramid manager and
        /// uses the current MapsServices container.
        /// </summary>
        public PerseusApplication(IAcquisitionJobDirector acqJobDirector, IMicroscopeManager microscopeManager, IStitchManager stitchManager, IPerseusApplicationInfo perseusApplicationInfo, IImagePyramidManager imagePyramidManager)
        {
            ServiceContainer = MapsServices.Current;
            this.PerseusApplicationInfo = perseusApplicationInfo;
            AcquisitionJobDirector = acqJobDirector;
            ActiveMicroscopeManager = microscopeManager;
            this.StitchManager = stitchManager;
            ProjectWatcher = new ProjectWatcher();

            this.ImagePyramidManager = imagePyramidManager;
            PrivateInitialize();
        }

        /// <summary>
        /// Opens the config file that belongs to the TEM manager DLL beside the executable and
        /// parses its "Online" app setting. Any failure, such as a missing file, a missing key or a
        /// non-boolean value, is logged and gives false.
        /// </summary>
        static bool IsTemPluginActive()
        {
            bool isOnline = false;

            try
            {
                var pluginOnlineSetting = (AppSettingsSection)ConfigurationManager.OpenExeConfiguration(Path.Combine(GetMapsExeFolder(), "Rendario.Applications.Perseus.Plugin.TEM.Manager.dll")).GetSection("appSettings");
                isOnline = bool.Parse(pluginOnlineSetting.Settings["Online"].Value);
            }
            catch (Exception e)
            {
                Log.Error(
                    "Failed to properly load in tem plugin configuration file; returning false for IsTemPluginActive()",
                    e);
            }

            return isOnline;
        }
        /// <summary>
        /// CodeBase is a URI, so its path is unescaped (for example "%20" becomes a space) before
        /// the directory part is taken.
        /// </summary>
        private static string GetMapsExeFolder()
        {
            var uriMaps = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            return Path.GetDirectoryName(Uri.UnescapeDataString(uriMaps.Path));
        }

        /// <summary>
        /// Must run once, after the main constructor; the order below builds services first, then
        /// plugins, then the managers that need the plugin container.
        /// </summary>
        public void Initialize()
        {
            CreateServices();
            // Built here rather than in the constructor because IApplicationService and
            // IGridDetectionService only exist after CreateServices.
            this.gridDetectionJobEngine = new GridDetectionJobEngine(ServiceContainer.GetService<IApplicationService>(), ServiceContainer.GetService<IGridDetectionService>());

            var jobEngineService = ServiceContainer.GetService<IAddJobEngineService>();
            jobEngineService.AddJobEngine(this.gridDetectionJobEngine);
            jobEngineService.AddJobEngine(this.stitchJobEngine);
            jobEngineService.AddJobEngine(new DeepFocusJobEngine());
            jobEngineService.AddJobEngine(this.mipJobEngine);
            jobEngineService.AddJobEngine(new MipJobEnginePyramid(this));
            jobEngineService.AddJobEngine(new RegistrationJobEngine(StitchManager, ServiceContainer.GetService<IProjectService>()));

            // True when any command-line argument equals "-defaultPluginsOnly" ignoring case;
            // FirstOrDefault yields null when none matches, and IsNullOrEmpty turns that into
            // false.
            var defaultLoadOnly = !string.IsNullOrEmpty(Environment.GetCommandLineArgs().FirstOrDefault(s => string.Compare(s, "-defaultPluginsOnly", StringComparison.OrdinalIgnoreCase) == 0));

            // A plugin failure is logged and rethrown, so startup stops before any manager is
            // initialized.
            try
            {
                CreatePlugins(defaultLoadOnly);
                InitializePlugins();
            }
            catch (Exception e)
            {
                Log.Error(@"Cannot initialize plugins.", e);
                throw;
            }
            // Signals after plugin initialization succeeds; it is never reached if the plugin step
            // throws.
            MapsServices.GetService<Maps.Plugins.Interfaces.Services.IsSimulationService.IIsSimulationService>().MarkPluginsInitialized();

            // Each of these receives the fully initialized plugin container, so they must follow
            // InitializePlugins.
            this.ImagePyramidManager.Initialize(PluginContainer);
            this.mipJobEngine.Initialize(PluginContainer);
            this.tileLayerService.Initialize(PluginContainer);
            this.StitchManager.Initialize();
            this.TileLayerValidationManager.Initialize();
            this.holderDefinitionService.Initialize(PluginContainer);
            this.layerManagerService.Initialize(PluginContainer);
            this.holderService.Initialize(PluginContainer);

            // Created after holder definitions and holder service are initialized, and built from
            // the container plus current and legacy app-data paths.
            var holderManager = new HolderManager.HolderManager(ServiceContainer, this.configurationService.AppDataFullPath, this.configurationService.LegacyAppDataPaths);
            ServiceContainer.AddService(holderManager);

            var holderFiducialAcquireJobEngine = new HolderFiducialAcquireJobEngine(this, ServiceContainer);
            jobEngineService.AddJobEngine(holderFiducialAcquireJobEngine);
            // Plugin-supplied job engines are added after the built-in ones registered above.
            jobEngineService.AddJobEngines(PluginContainer.GetServices<IJobEngine>().ToList());

            // Both directors get the same job-manager set, each after its own Initialize call.
            var jobManagers = PluginContainer.GetServices<IJobManager>();
            AcquisitionJobDirector.Initialize();
            AcquisitionJobDirector.AddJobManagers(jobManagers);
            ProcessingJobDirector.Initialize();
            ProcessingJobDirector.AddJobManagers(jobManagers);

            keyLogStrings.Add($@"Maps {PerseusApplicationInfo.Version} {(Environment.Is64BitProcess ? "x64" : "x86")}");
            // ActiveMicroscopeManager is set by InitializePlugins, but the null check keeps the
            // log line optional.
            if (ActiveMicroscopeManager != null)
            {
                keyLogStrings.Add($@"Platform PluginGuid: {ActiveMicroscopeManager.PluginGuid}, IsConnected: {ActiveMicroscopeManager.IsConnected}, Model: {ActiveMicroscopeManager.MicroscopeModel}, Version: {ActiveMicroscopeManager.MicroscopeVersion}");
            }
            keyLogStrings.Add($@"System: {Environment.MachineName}, OS: {SystemInfo.GetOSFriendlyName()} {(Environment.Is64BitOperatingSystem ? "x64" : "x86")}, Logical Processors: {Environment.ProcessorCount}, Physical Memory: {SystemInfo.GetPhysicalMemoryFormatted()}, Page File Size: {SystemInfo.GetPagingFileSizeFormatted()}");
            keyLogStrings.Add(licenseService.LicenseInfoDescription);

            WriteKeyLogStrings();

            // Strips every "for " from the platform text, so "for Example" becomes "Example".
            this.revulyticsService.SetProductData(this.PerseusApplicationInfo.CurrentPlatform.Replace("for ", string.Empty));
            var usageSettings = configurationService.GetSettings<IUsageSettings>();
            // Opting out happens whether or not tracking is started below.
            if (!usageSettings.TrackUsage)
            {
                revulyticsService.revulyticsSDK.OptOut();
            }

            // Tracking starts and licenses are logged only without an attached debugger and
            // outside an automation run.
            if (!Debugger.IsAttached && !MapsServices.GetService<Maps.Plugins.Services.Services.AutomationStateService.IAutomationStateService>().IsThisAnAutomationRun)
            {
                revulyticsService.Start();
                licenseService.LogLicenses();
            }

            Log.Info("Startup complete.");
        }

        /// <summary>
        /// Separate from Initialize so the host can raise Started once its UI is ready.
        /// </summary>
        public void SetApplicationStarted()
        {
            Log.Info("Application ready");
            Started?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The default writes to both file and database; project opening passes Database only, so
        /// the file log is not repeated.
        /// </summary>
        void WriteKeyLogStrings(LogTarget logTarget = LogTarget.File | LogTarget.Database)
        {
            var loggingService = MapsServices.GetService<IAdapterLoggingService>();
            foreach (var logString in keyLogStrings)
            {
                loggingService.LogInfo(logString, Originator.Maps, logTarget);
            }
        }

        /// <summary>
        /// configurationService and loggingService are resolved here before anything is added, so
        /// they must already be in MapsServices.Current. RevulyticsService is registered before
        /// LicenseService because the license constructor resolves it through the property.
        /// </summary>
        void CreateBaseServices(bool startOfflineViewer, bool isLaunchedByUiAutomation )
        {
            // Built from the current version, the app-data directories and the legacy paths, but
            // it is initialized only at the end, after every base service is registered.
            var configurationProvider = new ConfigurationProvider(
                this.PerseusApplicationInfo.Version, 
                configurationService.AppDataDir, 
                configurationService.AppDataFullPath,
                configurationService.LegacyVersionAppDataPaths.Values);
            ServiceContainer.AddService(new Maps.UsageTracking.RevulyticsService(loggingService));
            ServiceContainer.AddService(new FeatureFlagsService());
            ServiceContainer.AddService(new InternetService());
            ServiceContainer.AddService(new Maps.Plugins.Services.Services.AutomationStateService.AutomationStateService(isLaunchedByUiAutomation));
            ServiceContainer.AddService(new Maps.Plugins.Services.Services.IsSimulationService.IsSimulationService());
            ServiceContainer.AddService(new BugReportService());
            ServiceContainer.AddService(new ProjectService(this.PerseusApplicationInfo.Version, this));
            ServiceContainer.AddService(new LicenseService(LoggingService.Instance, revulyticsService, configurationService.CurrentVersionAppDataFullPath, startOfflineViewer));
            ServiceContainer.AddService(licenseService);
            ServiceContainer.AddService(new DispatcherService());
            ServiceContainer.AddService(new MapsServicesManager());
            ServiceContainer.AddService(configurationProvider);
            // Registers this application so services can resolve it from the container.
            ServiceContainer.AddService(this);
            ServiceContainer.AddService(new JobEstimationStatisticsService());
            ServiceContainer.AddService(new TileLayerService(configurationProvider, configurationService, this.PerseusApplicationInfo, this));
            ServiceContainer.AddService(new ProjectManager.HistogramService());
            ServiceContainer.AddService(new ProjectAutoSaveService());
            ServiceContainer.AddService(new LookupTableService());
            configurationProvider.Initialize();
        }

        /// <summary>
        /// Runs in three phases: construct services that others depend on, register everything in
        /// the container, then call Initialize on those that need it, so each Initialize runs with
        /// all these services already registered.
        /// </summary>
        void CreateServices()
        {
            // Create all application services
            var selectionServiceHandler = new SelectionServiceHandler();
            var selectionService = new SelectionService();
            var uiPopulationService = new UIPopulationService();
            var menuPopulationService = new MenuPopulationService();
            var layoutService = new LayoutService(uiPopulationService);
            var applicationService = new ApplicationService(this);
            var imageDataService = new ImageDataService(this.ImagePyramidManager);
            var systemLockService = new SystemLockService();
            var stitchingService = new StitchingService(this);
            holderDefinitionService = new HolderDefinitionService(configurationService.AppDataFullPath);
            var viewerObjectsService = new ViewerObjectsService();
            var viewerService = new ViewerService();
            var applicationHotKeysService = new ApplicationHotKeysService();
            // Assigned to fields, together with holderDefinitionService, layerManagerService and
            // processingManager, because Initialize and Quit use them later.
            holderService = new HolderService(ProjectWatcher);

            var layerLockService = new LayerLockService();
            var layerTileLockService = new LayerTileLockService();
            var diskSpaceMonitor = new DiskSpaceMonitor(AcquisitionJobDirector, ProjectWatcher);

            // layerManagerService must exist before the info service and processing manager, which
            // both take it.
            layerManagerService = new LayerManagerService(this, StitchManager, ImagePyramidManager);
            var infoService = new InfoService(projectService, layerManagerService);
            processingManager = new Plugin.Services.ProcessingManager(projectService, layerManagerService, configurationService.GetSettings<IProcessingServiceSettings>(), infoService);

            var zStackBrowserService = new ZStackBrowserService();

            // Clears both lock services when the current project is about to change. Each clear
            // has its own try, so a failure in the first still lets the second run.
            projectService.CurrentProjectChanging += (sender, args) =>
            {
                try
                {
                    layerLockService.ClearLocks();
                }
                catch (Exception error)
                {
                    Log.Error("Error clearing locks via layerLockService", error);
                }
                try
                {
                    layerTileLockService.ClearLocks();
                }
                catch (Exception error)
                {
                    Log.Error("Error clearing locks via layerTileLockService", error);
                }
            };

            ServiceContainer.AddService(ProjectWatcher);
            ServiceContainer.AddService(new TranslationService());
            ServiceContainer.AddService(layerLockService);
            ServiceContainer.AddService(layerTileLockService);
            ServiceContainer.AddService(layerManagerService);

            ServiceContainer.AddService(selectionServiceHandler);
            ServiceContainer.AddService(new FocusStackProcessingService());
            ServiceContainer.AddService(selectionService);
            ServiceContainer.AddService(uiPopulationService);
            ServiceContainer.AddService(menuPopulationService);
            ServiceContainer.AddService(new JobControlPostAcquisitionService());
            ServiceContainer.AddService(new JobControlTimeEstimationService());
            ServiceContainer.AddService(layoutService);
            ServiceContainer.AddService(applicationService);
            ServiceContainer.AddService(imageDataService);
            ServiceContainer.AddService(systemLockService);
            ServiceContainer.AddService(stitchingService);
            ServiceContainer.AddService(AcquisitionJobDirector);
            ServiceContainer.AddService(ProcessingJobDirector);
            // The "as" casts yield null if the directors are not these concrete classes.
            ServiceContainer.AddService(new AddJobEngineService(AcquisitionJobDirector as AcquisitionJobDirector, ProcessingJobDirector as ProcessingJobDirector));
            ServiceContainer.AddService(new JobQueueIsBusyService(new List<IJobDirector> { AcquisitionJobDirector, ProcessingJobDirector }));
            ServiceContainer.AddService(holderDefinitionService);
            ServiceContainer.AddService(viewerObjectsService);
            ServiceContainer.AddService(viewerService);
            ServiceContainer.AddService(applicationHotKeysService);
            ServiceContainer.AddService(new ViewerSuspendService());
            ServiceContainer.AddService(holderService);
            ServiceContainer.AddService(diskSpaceMonitor);
            ServiceContainer.AddService(new JobTaskService());
            ServiceContainer.AddService(new ProjectManagerService(ProjectWatcher, configurationService.GetSettings<IProjectHistory>()));
            ServiceContainer.AddService(new TileLayerCreationService());
            ServiceContainer.AddService(new TileSetTemplatesService(tileLayerService));
            ServiceContainer.AddService(new EventAggregator());
            ServiceContainer.AddService(new WorkflowService());
            ServiceContainer.AddService(new TileLayerValidationService(TileLayerValidationManager));
            // Resolves the dialog service already in the container at this point; it is not
            // registered in this method.
            ServiceContainer.AddService(new ViewerInteractionService(ServiceContainer.GetService<IDialogService>()));
            ServiceContainer.AddService(processingManager);
            ServiceContainer.AddService(new ImageProcessingService(imageDataService, new OpenCV()));
            ServiceContainer.AddService(new LayerActionPanelService(layerManagerService, selectionService, applicationService));
            ServiceContainer.AddService(new DirectoryWatcherService());
            ServiceContainer.AddService(new DataStorageService());
            ServiceContainer.AddService(new FocalReferencePlaneService());
            ServiceContainer.AddService(zStackBrowserService);
            ServiceContainer.AddService(infoService);
            ServiceContainer.AddService(new Maps.Plugins.Services.HistogramService());
            ServiceContainer.AddService(new AnalyticsService());
            ServiceContainer.AddService(new GridDetectionService());
            ServiceContainer.AddService(new TfsDataReaderService());
            ServiceContainer.AddService(new DataImportService());
            ServiceContainer.AddService(new LayerMergingService());
            ServiceContainer.AddService(new FileIoWrapperService());
            ServiceContainer.AddService(new TileLayerCollectionSyncService());
            ServiceContainer.AddService(new ScreenSaverService());
            ServiceContainer.AddService(new RegistrationService(this.ProcessingJobDirector));
            ServiceContainer.AddService(new AutoUpdateService());
            ServiceContainer.AddService(new MetadataService());
            ServiceContainer.AddService(new NotificationsService());
            ServiceContainer.AddService(new LayerExportService(new LayerExporterFactory()));

            // Runs only after every AddService call above.
            applicationService.Initialize();
            selectionServiceHandler.Initialize(ProjectWatcher);
            selectionService.Initialize();
            uiPopulationService.Initialize();
            menuPopulationService.Initialize();
            layoutService.Initialize();
            imageDataService.Initialize();
            systemLockService.Initialize();
            stitchingService.Initialize();
            viewerObjectsService.Initialize(ProjectWatcher);
            viewerService.Initialize();
            diskSpaceMonitor.Initialize();
            zStackBrowserService.Initialize();
            processingManager.Initialize();
        }

        /// <summary>
        /// Replaces PluginContainer with a new container that loads only default plugins when
        /// defaultOnly is true, then logs each loaded plugin.
        /// </summary>
        void CreatePlugins( bool defaultOnly )
        {
            PluginContainer = App.PluginContainer.CreatePluginContainer( defaultOnly );

            foreach (IPluginFactory plugin in PluginContainer.Plugins.Values)
            {
                Log.Info($@"Plugin '{plugin.DisplayName}' version: {plugin.Version} (type {plugin.GetType()}) loaded{Environment.NewLine}");
            }
        }

        /// <summary>
        /// Initializes plugins in container order and registers each plugin's interoperability
        /// services in the shared container. The first plugin that throws is logged and rethrown as
        /// a new Exception with the plugin name, so later plugins are not initialized.
        /// </summary>
        public void InitializePlugins()
        {
            // Initialize all plugins
            foreach (IPluginFactory plugin in PluginContainer.Plugins.Values)
            {
                try
                {
                    plugin.Initialize(ServiceContainer);
                    foreach (var interop in plugin.GetServices<IPluginInteroperability>())
                    {
                        ServiceContainer.AddService(interop);
                    }
                    Log.Info($@"Plugin '{plugin.DisplayName}' version: {plugin.Version} (type {plugin.GetType()}) initialized{Environment.NewLine}");
                }
                catch (Exception ex)
                {
                    var msg = $@"Plugin '{plugin.DisplayName}' (type {plugin.GetType()}) generated an exception during initialization:{Environment.NewLine}{ex.Message}";
                    Log.Error(msg, ex);
                    throw new Exception(msg, ex);
                }

            }

            // Determine which Microscope Manager is active
            foreach (var microscopeManager in PluginContainer.GetServices<IMicroscopeManager>())
            {
                if ( !microscopeManager.PluginGuid.Equals(offlinePluginGuid) )
                {
                    SetActive(microscopeManager);
                }
            }

            // Falls back to the manager registered under the offline GUID when no other manager
            // exists.
            if (ActiveMicroscopeManager == null)
            {
                SetActive(PluginContainer.GetService<IMicroscopeManager>(offlinePluginGuid));
            }

            // Looks up the plugin that owns the active manager so its name and version can be
            // logged.
            IPluginFactory activePlugin = PluginContainer.GetPlugin(ActiveMicroscopeManager.PluginGuid);
            Log.Info($@"Plugin '{activePlugin.DisplayName}' version: {activePlugin.Version} (type {activePlugin.GetType()}) is active{Environment.NewLine}");

            // Every manager is subscribed, including inactive ones; Dispose detaches the same
            // handler.
            foreach (var microscopeManager in PluginContainer.GetServices<IMicroscopeManager>())
            {
                microscopeManager.ConnectionStateChanged += manager_ConnectionStateChanged;
            }
        }

        void manager_ConnectionStateChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Stores the manager, registers it as the current one and looks up the tile-layer,
        /// tile-set-template, holder-acquisition and holder-provider services that share its plugin
        /// GUID. Each lookup has its own try so one failure is logged at Info level without
        /// blocking the rest, and only services that were found are registered.
        /// </summary>
        void SetActive(IMicroscopeManager microscopeManager)
        {
            ActiveMicroscopeManager = microscopeManager;

            ITileLayerManager tileLayerManager = null;
            ITileSetTemplateManager tileSetTemplateManager = null;
            IHolderAcquisition holderAcquisition = null;
            IHolderProvider holderProvider = null;

            if (ActiveMicroscopeManager != null)
            {
                PluginContainer.AddCurrentService(ActiveMicroscopeManager);

                try
                {
                    // Takes the first user-creatable tile-layer manager from the same plugin;
                    // FirstOrDefault returns null when none matches.
                    tileLayerManager = PluginContainer.GetServices<ITileLayerManager>()
                        .FirstOrDefault(manager => manager.PluginGuid == microscopeManager.PluginGuid &&
                                                   manager.IsUserCreatable);
                }
                catch (Exception ex)
                {
                    Log.Info(
                        $@"{ex.GetBaseException()} has been thrown. See more:" +
                        $"\n{ex}");
                }

                try
                {
                    tileSetTemplateManager = PluginContainer.GetServices<ITileSetTemplateManager>()
                        .FirstOrDefault(manager => manager.PluginGuid == microscopeManager.PluginGuid);
                }
                catch (Exception ex)
                {
                    Log.Info(
                        $@"{ex.GetBaseException()} has been thrown. See more:" +
                        $"\n{ex}");
                }

                try
                {
                    holderAcquisition = PluginContainer.GetService<IHolderAcquisition>(ActiveMicroscopeManager.PluginGuid);
                }
                catch (Exception ex)
                {
                    Log.Info(
                        $@"{ex.GetBaseException()} has been thrown. See more:" +
                        $"\n{ex}");
                }

                try
                {
                    holderProvider = PluginContainer.GetService<IHolderProvider>(ActiveMicroscopeManager.PluginGuid);
                }
                catch (Exception ex)
                {
                    Log.Info(
                        $@"{ex.GetBaseException()} has been thrown. See more:" +
                        $"\n{ex}");
                }
            }

            if (tileLayerManager != null)
            {
                PluginContainer.AddCurrentService(tileLayerManager);
            }
            if (tileSetTemplateManager != null)
            {
                PluginContainer.AddCurrentService(tileSetTemplateManager);
            }
            if (holderProvider != null)
            {
                PluginContainer.AddCurrentService(holderProvider);
            }
            if (holderAcquisition != null)
            {
                PluginContainer.AddCurrentService(holderAcquisition);
            }
        }



        /// <summary>
        /// Any change to the project history list saves settings immediately.
        /// </summary>
        void Projects_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            configurationService.SaveSettings();
        }

        void TemplatesSettings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //actually projects_collectionChanged() does the same job. What we need is to save the user settings file
            configurationService.SaveSettings();
        }

        /// <summary>
        /// Queries WMI for the operating system caption and returns the first result, or an empty
        /// string when the query returns none.
        /// </summary>
        public static string GetOSFriendlyName()
        {
            string osName = string.Empty;
            using (var searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem"))
            using (var results = searcher.Get())
            {
                foreach (var os in results)
                {
                    osName = os["Caption"].ToString();
                    break;
                }
            }
            return osName;
        }

        /// <summary>
        /// Shared by all constructors. It subscribes settings-collection handlers so changes
        /// persist, initializes the project service, and hooks project change and save events;
        /// Dispose removes the same subscriptions.
        /// </summary>
        private void PrivateInitialize()
        {
            configurationService.GetSettings<IProjectHistory>().Projects.CollectionChanged += Projects_CollectionChanged;
            configurationService.GetSettings<ITileSetTemplatesSettings>().TemplatesHistory.CollectionChanged += TemplatesSettings_CollectionChanged;
            configurationService.GetSettings<ITileSetTemplatesSettings>().ImportedTemplatesByVersion.CollectionChanged += TemplatesSettings_CollectionChanged;

            projectService.Initialize();
            projectService.CurrentProjectChanged += ProjectManager_CurrentProjectChanged;
            projectService.CurrentProjectWillBeSaved += ProjectManager_CurrentProjectWillBeSaved;
        }
       
        #endregion

        #region shutdown

        /// <summary>
        /// Each save is wrapped separately, so a failed project save still lets settings be saved,
        /// and neither failure stops shutdown.
        /// </summary>
        public void Quit()
        {
            if (projectService.CurrentProject != null)
            {
                try
                {
                    projectService.SaveProject(false, true);
                }
                catch (Exception ex)
                {
                    Log.Error("Exception thrown when saving project", ex);
                }
            }

            try
            {
                configurationService.SaveSettings();
            }
            catch (Exception ex)
            {
                Log.Error("Exception thrown when saving settings", ex);
            }

            // Disposal comes before Closing is raised, so Closing handlers run after these
            // services are disposed.
            DisposeIfDisposable(configurationService);
            DisposeIfDisposable(projectService);
            DisposeIfDisposable(projectAutoSaveService);
            DisposeIfDisposable(AcquisitionJobDirector);
            DisposeIfDisposable(StitchManager);
            DisposeIfDisposable(stitchJobEngine);
            DisposeIfDisposable(ImagePyramidManager);
            DisposeIfDisposable(ImageAnalysisManager);
            DisposeIfDisposable(processingManager);
            DisposeIfDisposable(licenseService);
            DisposeIfDisposable(revulyticsService);
            
            Closing?.Invoke(this, EventArgs.Empty);

            // PluginContainer is null if Initialize never created it.
            PluginContainer?.ClosePlugins();

            MapsServices.GetService<IPerformanceLoggingService>().Dispose();

            Log.Info("--------------- Maps Shutdown ---------------");
        }

        /// <summary>
        /// Does nothing for null or objects that do not implement IDisposable.
        /// </summary>
        static void DisposeIfDisposable(object o)
        {
            (o as IDisposable)?.Dispose();
        }

        public event EventHandler<RestartRequestEventArgs> RestartRequested;

        /// <summary>
        /// Passes the extra arguments to subscribers inside RestartRequestEventArgs.
        /// </summary>
        private void OnRestartRequested(List<string> addArgs)
        {
            RestartRequested?.Invoke(this, new RestartRequestEventArgs(addArgs));
        }

        /// <summary>
        /// Runs when the current project changes. For an opened project it sets preview layers to
        /// Visible only and directs the project log to its folder; when no project is open it
        /// disables the project log. Both managers are then given the previous and new project.
        /// </summary>
        private void ProjectManager_CurrentProjectChanged(object sender, CurrentProjectChangedEventArgs e)
        {
            if (projectService.CurrentProject != null)
            {
                LayerGroup previewLayerGroup = GetPreviewLayerGroup(projectService.CurrentProject);
                if (previewLayerGroup != null)
                {
                    foreach (var layer in previewLayerGroup.Layers)
                    {
                        // Only PreviewLayer children are changed.
                        if (layer is PreviewLayer)
                        {
                            // Assigning replaces any other permission flags on preview layers with
                            // Visible alone.
                            layer.Permissions = LayerPermission.Visible;
                        }
                    }
                }

                loggingService.SetProjectLog(projectService.CurrentProject.FileSystemLocation);
            }
            else
            {
                loggingService.DisableProjectLog();
            }

            StitchManager.CurrentProjectChanged(e.PreviousProject, e.CurrentProject);
            ImagePyramidManager.CurrentProjectChanged(e.PreviousProject, e.CurrentProject);

            if (e.CurrentProject != null)
            {
                Log.Info("Project " + e.CurrentProject.DisplayName + ", Opened From " + e.CurrentProject.FileSystemLocation);
                // Repeats the key startup lines to the database only, so each opened project is
                // linked to the system details.
                WriteKeyLogStrings(LogTarget.Database);
            }
        }

        /// <summary>
        /// Returns the first layer group whose display name matches PreviewLayerName exactly, or
        /// null when none does.
        /// </summary>
        public LayerGroup GetPreviewLayerGroup(PerseusProject project)
        {
            foreach (var layerGroup in project.LayerGroups)
            {
                if (layerGroup.DisplayName.Equals(PreviewLayerName))
                {
                    return layerGroup;
                }
            }
            return null;
        }

        /// <summary>
        /// Gives the stitch and pyramid managers, then histograms, a chance to write their state
        /// into the project before it is saved; the histogram step is skipped if that service is
        /// not registered.
        /// </summary>
        private void ProjectManager_CurrentProjectWillBeSaved(object sender, CurrentProjectWillBeSavedEventArgs e)
        {
            StitchManager.CurrentProjectWillBeSaved(e.CurrentProject);
            ImagePyramidManager.CurrentProjectWillBeSaved(e.CurrentProject);
            histogramService?.SerializeContent(e.CurrentProject);
        }

        #endregion

        #region Disposing
        /// <summary>
        /// Makes repeated Dispose calls do nothing after the first.
        /// </summary>
        private bool disposed; 
        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Managed cleanup runs only when disposing is true. It disposes the MIP engine and
        /// analysis manager, then unhooks the microscope, settings and project handlers subscribed
        /// in InitializePlugins and PrivateInitialize.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    mipJobEngine?.Dispose();
                    ImageAnalysisManager?.Dispose();
                    if (PluginContainer != null)
                    {
                        foreach (var microscopeManager in PluginContainer.GetServices<IMicroscopeManager>())
                        {
                            microscopeManager.ConnectionStateChanged -= manager_ConnectionStateChanged;
                        }
                    }

                    if (configurationService != null)
                    {
                        configurationService.GetSettings<IProjectHistory>().Projects.CollectionChanged -= Projects_CollectionChanged;
                        configurationService.GetSettings<ITileSetTemplatesSettings>().TemplatesHistory.CollectionChanged -= TemplatesSettings_CollectionChanged;
                        configurationService.GetSettings<ITileSetTemplatesSettings>().ImportedTemplatesByVersion.CollectionChanged -= TemplatesSettings_CollectionChanged;
                    }

                    if (projectService != null)
                    {
                        projectService.CurrentProjectChanged -= ProjectManager_CurrentProjectChanged;
                        projectService.CurrentProjectWillBeSaved -= ProjectManager_CurrentProjectWillBeSaved;
                    }
                }

                disposed = true;
            }
        }
        #endregion
        #endregion
    }
}
