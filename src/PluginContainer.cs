namespace Rendario.Applications.Perseus.App
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.ComponentModel.Composition.Primitives;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using Rendario.Applications.Perseus.Interfaces;
    using Rendario.Applications.Perseus.Project;
    using Maps.Common.Services;
    using Maps.LoggingService;
    using Maps.Plugins.Data;
    using Maps.Plugins.Interfaces;
    using Maps.Plugins.Interfaces.Services;
    using Maps.Plugins.Interfaces.Services.DialogService;
    using Maps.Plugins.Interfaces.Workflow;
    using Maps.Plugins.Services;

    /// <summary>
    /// Plugin system container. Manages initializaiton, dependencies, configuration and plugin services.
    /// </summary>
    public class PluginContainer : IPluginContainer
    {
        /// <summary>
        /// Filled by MEF in Compose through SatisfyImportsOnce; holds every discovered factory,
        /// including those later rejected for missing dependencies.
        /// </summary>
        [ImportMany(typeof(IPluginFactory))]
        private IEnumerable<IPluginFactory> plugins;

        /// <summary>
        /// Services registered through AddCurrentService, searched in insertion order by
        /// GetCurrentService.
        /// </summary>
        private List<object> currentServices;

        private IDialogService dialogService
        {
            get
            {
                // Looked up on every access, so it may be null if no dialog service is registered;
                // callers use ?. for it.
                return MapsServices.GetService<IDialogService>();
            }
        }

        private IApplicationService applicationService
        {
            get
            {
                return MapsServices.GetService<IApplicationService>();
            }
        }

        /// <summary>
        /// Gets the plugins.
        /// </summary>
        public IDictionary Plugins { get; private set; }

        /// <summary>
        /// Creates the plugin container. Called by Bootstrapper.
        /// </summary>
        /// <param name="defaultPluginsOnly">Load only default plugins.</param>
        /// <returns>The plugin container</returns>
        public static IPluginContainer CreatePluginContainer(bool defaultPluginsOnly)
        {
            PluginContainer container = new PluginContainer();
            container.Initialize(defaultPluginsOnly);
            return container;
        }

        /// <summary>
        /// Lower-case GUID strings of plugins whose absence is tolerated: service lookups for them
        /// return empty or null instead of throwing.
        /// </summary>
        private readonly List<string> deprecatedPluginGuids = new List<string> { "4563C25C-A20C-4290-A421-DDE35F58692C".ToLower() };
        /// <summary>
        /// Weak references, so a cached tile layer manager does not keep the manager alive; keyed
        /// by tile layer Guid.
        /// </summary>
        private readonly Dictionary<Guid, WeakReference> layerManagersCache = new Dictionary<Guid, WeakReference>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginContainer"/> class.
        /// </summary>
        public PluginContainer()
        {
            // Requires IProjectService to be registered before construction; the cache is emptied
            // whenever the current project is about to change.
            MapsServices.GetService<IProjectService>().CurrentProjectChanging += ProjectManager_CurrentProjectChanging;
        }

        private void ProjectManager_CurrentProjectChanging(object sender, EventArgs e)
        {
            ClearCache();
        }

        private void Initialize(bool defaultPluginsOnly)
        {
            // Must be created before any plugin code can call AddCurrentService.
            this.currentServices = new List<object>();

            // Create ordered dictionary, so that we can inspect dependencies.
            Plugins = new OrderedDictionary();

            // Read configuration.
            PluginSystemConfiguration pluginSection;
            try
            {
                // A section of another type also yields null here through "as" and falls back to
                // defaults.
                pluginSection = ConfigurationManager.GetSection("pluginSystemConfiguration") as PluginSystemConfiguration;
            }
            catch (Exception e)
            {
                Log.Error("Plugin system configuration error. Cannot read the configuration from app .config file.", e);
                // Configuration read failures are fatal for startup; the inner exception is kept.
                throw new Exception("Plugin system configuration error. Cannot read the configuration from the application configuration file:\r\n" + e.Message, e);
            }

            if (pluginSection == null)
            {
                pluginSection = PluginSystemConfiguration.CreateDefaultConfiguration();
                Log.Warning("No plugin system configuration found. Using defaults.");
            }

            IList<PluginFolder> pluginFolders = pluginSection.GetPluginFolders(defaultPluginsOnly);

            if (pluginFolders.Count == 0)
            {
                Log.Trace("No plugin folders configured. Using default.");
            }

            // The application folder itself, keyed by the empty string, is always scanned with the
            // default filter and the current interface version unless configured explicitly.
            if (pluginFolders.Any(o => string.Empty.Equals(o.Folder)) == false)
            {
                pluginFolders.Add(new PluginFolder(string.Empty, pluginSection.DefaultNameFilter, applicationService.PluginInterfaceVersion.ToString()));
            }

            Compose(pluginFolders, pluginSection.DefaultNameFilter);

            // Check dependencies
            StringBuilder sb = new StringBuilder();
            bool somePluginAdded;

            // Loop until no new plugin is added
            do
            {
                somePluginAdded = false;
                // Only the last pass's report is kept, listing plugins still unresolved at the
                // end.
                sb.Clear();

                foreach (IPluginFactory plugin in plugins)
                {
                    // Plugins already accepted are skipped, and so is a second factory with an
                    // already accepted GUID.
                    if (Plugins.Contains(plugin.PluginGuid))
                    {
                        continue;
                    }

                    if (plugin is IPluginDependencies == false || (plugin as IPluginDependencies).PluginDependencies == null)
                    {
                        Plugins.Add(plugin.PluginGuid, plugin);
                        somePluginAdded = true;
                        continue;
                    }

                    string missingDependencies = "";
                    // Counts down for each dependency already accepted; zero means all are
                    // present. A duplicated GUID in the list is counted twice.
                    int howManyDependencies = (plugin as IPluginDependencies).PluginDependencies.Count;

                    foreach (var pluginGuid in (plugin as IPluginDependencies).PluginDependencies)
                    {
                        if (Plugins.Contains(pluginGuid))
                        {
                            howManyDependencies--;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(missingDependencies))
                            {
                                missingDependencies += ", ";
                            }

                            missingDependencies += pluginGuid.ToString();
                        }
                    }

                    if (howManyDependencies == 0)
                    {
                        Plugins.Add(plugin.PluginGuid, plugin);
                        somePluginAdded = true;
                        continue;
                    }

                    sb.Append(plugin.DisplayName + " (missing  " + missingDependencies + ")\r\n");
                }
            }
            while (somePluginAdded);

            if (sb.Length > 0)
            {
                Log.Warning("Missing plugin dependencies:" + sb);
                // Unresolved plugins are only reported; startup continues without them.
                dialogService?.ShowUnexpectedError("Following plugins depend on missing or not loaded plugins:\r\n\r\n" + sb + "\r\n The plugins will not be available.");
            }

            // Must run after the dependency loop: the sort looks up every plugin dependency in the
            // accepted list with Single, which throws if one is absent.
            OrderPluginsByInitializationDependency();
        }

        private void OrderPluginsByInitializationDependency()
        {
            var pluginList = Plugins.Values.OfType<IPluginFactory>().ToArray();

            // Order plugins by initialization dependencies
            IEnumerable<IPluginFactory> orderedPlugins = pluginList.TopologicalSort(plugin =>
            {
                if (plugin is IPluginDependencies dependencies)
                {
                    // Initialization dependencies are not checked by the loading loop, so one
                    // pointing at a plugin that is not loaded is left out of the sort.
                    var initializationDependencies = dependencies.InitializationDependencies.SelectMany(guid => pluginList.Where(i => i.PluginGuid == guid));
                    // Both plugin and initialization dependencies become sort edges, so
                    // dependencies come before the plugins that need them. A null dependency list,
                    // accepted by the loading loop, has no edges.
                    return (dependencies.PluginDependencies ?? Enumerable.Empty<Guid>()).Select(guid => pluginList.Single(i => i.PluginGuid == guid)).Concat(initializationDependencies);
                }

                return Enumerable.Empty<IPluginFactory>();
            });

            // Rebuilt in sorted order, which ClosePlugins, GetServices and GetWorkflows then
            // follow.
            Plugins.Clear();
            foreach (var plugin in orderedPlugins)
            {
                Plugins.Add(plugin.PluginGuid, plugin);
            }
        }

        private void Compose(IList<PluginFolder> pluginFolders, string defaultNameFilter)
        {
            try
            {
                var catalog = new AggregateCatalog();

                string entryAssemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                foreach (PluginFolder pluginFolder in pluginFolders)
                {
                    try
                    {
                        Version interfaceVersion = new Version();
                        // Folders without a parseable interface version are silently skipped.
                        if (string.IsNullOrEmpty(pluginFolder.InterfaceVersion) || !Version.TryParse(pluginFolder.InterfaceVersion, out interfaceVersion))
                        {
                            continue;
                        }

                        // Only folders built for exactly the running plugin interface version are
                        // scanned; e.g. "3.0" does not match "3.0.0".
                        if (!interfaceVersion.Equals(applicationService.PluginInterfaceVersion))
                        {
                            continue;
                        }

                        string namePattern = String.IsNullOrEmpty(pluginFolder.NameFilter) ? defaultNameFilter : pluginFolder.NameFilter;
                        // Relative folders are resolved against the directory of this assembly,
                        // not the working directory.
                        string path = Path.IsPathRooted(pluginFolder.Folder) ?
                            pluginFolder.Folder : Path.Combine(entryAssemblyPath, pluginFolder.Folder);

                        Log.Trace("Adding plugin folder catalog. Path: '" + pluginFolder.Folder + "', Name filter: '" + namePattern + "'");
                        if (System.IO.Directory.Exists(path))
                        {
                            AddDirectoryToCatalog(catalog, path, namePattern);
                        }
                        else
                        {
                            string message = "Plugin folder " + path + " not found.";
                            Log.Warning(message);
                            // A missing folder is reported but not fatal; an error from a folder
                            // is wrapped with its path and aborts the whole composition.
                            dialogService?.ShowMessage("Plugin loading", message);
                        }
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Cannot load plugins from path '" + pluginFolder.Folder + "':\r\n" + e.Message, e);
                    }
                }

                var container = new CompositionContainer(catalog);

                // Fills the plugins field once; the container itself is not kept.
                container.SatisfyImportsOnce(this);
            }
            catch (Exception e)
            {
                string message = "Plugin composition error: " + e.Message;

                // The loader exceptions are appended because the top-level message alone does not
                // say which types failed to load.
                if (e is ReflectionTypeLoadException typeLoadException)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (Exception loaderException in typeLoadException.LoaderExceptions)
                    {
                        sb.Append("\nLoader exception: ");
                        sb.Append(loaderException);
                    }

                    message += sb;
                }

                Log.Error(message, e);
                throw new Exception(message, e);
            }
        }

        /// <summary>
        /// Add all plugin assemblies from a directory to the catalog.
        /// </summary>
        /// <param name="catalog">Composition catalog</param>
        /// <param name="dirPath">Directory path</param>
        /// <param name="namePattern">Wildcard pattern ex. *.dll</param>
        private void AddDirectoryToCatalog(AggregateCatalog catalog, string dirPath, string namePattern)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(dirPath);
            // GetFiles with a pattern like "*.Plugin.dll" also matches extensions longer than
            // three characters in the usual Windows way.
            FileInfo[] dllFiles = directoryInfo.GetFiles(namePattern);

            if (dllFiles.Length == 0)
            {
                Log.Warning("No plugin assemblies found: " + dirPath + ", " + namePattern);
            }

            foreach (FileInfo dllFile in dllFiles)
            {
                try
                {
                    // Enumerate all parts in plugin DLL. We dump the result because the lazy enumeration
                    // may hide problems during exception handling.
                    AssemblyCatalog assemblyCatalog = new AssemblyCatalog(Assembly.LoadFile(dllFile.FullName));
                    // Forces the lazy part enumeration here so a bad assembly throws inside this
                    // try and is skipped, instead of failing composition later.
                    assemblyCatalog.Parts.ToArray();
                    catalog.Catalogs.Add(assemblyCatalog);
                }
                catch (Exception e)
                {
                    // A single bad assembly is logged and ignored; the rest of the folder still
                    // loads.
                    Log.Warning("Plugin composition: '" + dllFile.Name + "' could not be loaded and was ignored", e);
                }
            }
        }

        /// <summary>
        /// Closes all loaded plugins.
        /// </summary>
        public void ClosePlugins()
        {
            Log.Info("Closing Plugins");
            // Closes in dependency order; one plugin failing to close does not stop the others.
            foreach (IPluginFactory plugin in Plugins.Values)
            {
                try
                {
                    plugin.Close();
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Could not properly close plugin {0} ({1}).", plugin.DisplayName, plugin.PluginGuid), e);
                }
            }
        }

        /// <summary>
        /// Gets plugin factory by GUID.
        /// </summary>
        /// <param name="pluginGuid">Plugin GUID</param>
        /// <returns>Plugin factory</returns>
        public IPluginFactory GetPlugin(Guid pluginGuid)
        {
            // Returns null for unknown GUIDs, including plugins rejected for missing dependencies.
            if (Plugins.Contains(pluginGuid))
            {
                return Plugins[pluginGuid] as IPluginFactory;
            }

            return null;
        }

        /// <summary>
        /// Gets all service objects of given type from a plugin.
        /// </summary>
        /// <typeparam name="T">Specified service type</typeparam>
        /// <param name="pluginGuid">Plugin GUID</param>
        /// <param name="args">Arguments (default none)</param>
        /// <returns>Service objects</returns>
        public IEnumerable<T> GetServices<T>(Guid pluginGuid, params object[] args) where T : class
        {
            // Runs lazily on first enumeration, so the not-found exception surfaces at the
            // caller's foreach, not at this call.
            IPluginFactory plugin = GetPlugin(pluginGuid);
            if (plugin == null)
            {
                if (deprecatedPluginGuids.Contains(pluginGuid.ToString().ToLower()))
                {
                    yield break;
                }
                else
                {
                    throw new Exception("Plugin " + pluginGuid.ToString() + " not found.");
                }
            }

            // Throws NullReferenceException if the plugin factory does not implement
            // IServiceLocator.
            IServiceLocator serviceLocator = plugin as IServiceLocator;
            foreach (var service in serviceLocator.GetServices<T>())
            {
                yield return service;
            }
        }

        /// <summary>
        /// Gets first service object of given type from a plugin.
        /// </summary>
        /// <typeparam name="T">Specified service type</typeparam>
        /// <param name="pluginGuid">Plugin GUID</param>
        /// <param name="args">args (default none)</param>
        /// <returns>First service object</returns>
        public T GetService<T>(Guid pluginGuid, params object[] args) where T : class
        {
            IPluginFactory plugin = GetPlugin(pluginGuid);
            if (plugin == null)
            {
                if (deprecatedPluginGuids.Contains(pluginGuid.ToString().ToLower()))
                {
                    return null;
                }
                else
                {
                    throw new Exception("Plugin " + pluginGuid.ToString() + " not found.");
                }
            }

            IServiceLocator serviceLocator = plugin as IServiceLocator;

            return serviceLocator.GetService<T>();
        }

        /// <summary>
        /// Gets all service objects of given type from all installed pugins.
        /// </summary>
        /// <typeparam name="T">Specified service type</typeparam>
        /// <param name="args">Arguments (default none)</param>
        /// <returns>Service objects</returns>
        public IEnumerable<T> GetServices<T>(params object[] args) where T : class
        {
            // The args parameter is not passed on to the plugins.
            foreach (IPluginFactory plugin in this.Plugins.Values)
            {
                foreach (var service in plugin.GetServices<T>())
                {
                    yield return service;
                }
            }
        }

        /// <summary>
        /// Gets first service object of given type from all installed pugins.
        /// </summary>
        /// <typeparam name="T">Specified service type</typeparam>
        /// <param name="args">args (default none)</param>
        /// <returns>First service object</returns>
        public T GetService<T>(params object[] args) where T : class
        {
            // Delegates with an always-true predicate, so the first non-null service in plugin
            // order is returned.
            return this.GetService((T service) => { return true; }, args);
        }

        /// <summary>
        /// Gets first service object of given type, that satisfy a given predicate, from all installed pugins.
        /// </summary>
        /// <typeparam name="T">Specified service type</typeparam>
        /// <param name="predicate">Predicate</param>
        /// <param name="args">Arguments (default none)</param>
        /// <returns>First service object</returns>
        public T GetService<T>(Func<T, bool> predicate, params object[] args) where T : class
        {
            foreach (var plugin in Plugins.Values)
            {            
                // Only each plugin's first service of type T is tested; later services of the same
                // plugin are never offered to the predicate.
                T service = (plugin as IServiceLocator).GetService<T>();
                if (service != null && predicate(service))
                {
                    return service;
                }
            }

            return null;
        }
        /// <summary>
        /// Gets first service object of given type that has been set as current (in progress).
        /// </summary>
        /// <typeparam name="T">Specified service type</typeparam>
        /// <param name="args">args (default none)</param>
        /// <returns>Currently active first service object</returns>
        public T GetCurrentService<T>(params object[] args) where T : class
        {
            // Earliest-registered match wins; services are never removed from this list.
            foreach (object service in this.currentServices)
            {
                if (service is T)
                {
                    return service as T;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds a given plugin service to the current serivices list used by the transient plugin services.
        /// </summary>
        /// <param name="pluginService">Plugin service to make avilable to transient plugins</param>
        public void AddCurrentService(object pluginService)
        {
            this.currentServices.Add(pluginService);
        }

        /// <summary>
        /// Gets first (and only allowed) tilelayer manager for a given tilelayer interface object.
        /// </summary>
        /// <param name="tileLayer">Tilelayer project object</param>
        /// <returns>Tilelayer manager</returns>
        public ITileLayerManager GetTileLayerManager(TileLayer tileLayer)
        {
             var layer = Adapters.CreateAdapter(tileLayer);
             return GetTileLayerManager(layer);
        }

        /// <summary>
        /// Gets first (and only allowed) tilelayer manager for a given tilelayer interface object.
        /// </summary>
        /// <param name="tileLayer">Tilelayer interface object</param>
        /// <returns>TileLayer Manager</returns>
        public ITileLayerManager GetTileLayerManager(ITileLayer tileLayer)
        {
            try
            {
                if (tileLayer != null)
                {
                    // The whole lookup runs under the cache lock, so plugin CanServe calls are
                    // serialized too.
                    lock (layerManagersCache)
                    {
                        //check cache
                        if (layerManagersCache.ContainsKey(tileLayer.Guid))
                        {
                            // Target is null once the manager was collected; the lookup then falls
                            // through and re-resolves.
                            ITileLayerManager layerManagerFromDictionary = layerManagersCache[tileLayer.Guid].Target as ITileLayerManager;
                            // layherManager could have been garbage collected
                            if (layerManagerFromDictionary != null)
                            {
                                return layerManagerFromDictionary;
                            }
                        }

                        // Only managers from the plugin that owns the layer are tried; the first
                        // that can serve it wins.
                        IEnumerable<ITileLayerManager> layerManagers = this.GetServices<ITileLayerManager>(tileLayer.PluginGuid);
                        foreach (ITileLayerManager layerManager in layerManagers)
                        {
                            if (layerManager.CanServe(tileLayer))
                            {
                                //add to cache
                                layerManagersCache[tileLayer.Guid] = new WeakReference(layerManager);

                                return layerManager;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                //OK, manager for a tile layer not found
            }

            return null;
        }

        private void ClearCache()
        {
            lock (layerManagersCache)
            {
                layerManagersCache.Clear();
            }
        }

        /// <summary>
        /// Gets a list of well known workflows, which are available in Perseus.
        /// </summary>
        /// <returns>Workflow instances.</returns>
        public IList<IWorkflow> GetWorkflows()
        {
            List<IWorkflow> result = new List<IWorkflow>();
            foreach (IPluginFactory plugin in this.Plugins.Values)
            {
                // Workflows are collected in dependency order of the plugins.
                result.AddRange(plugin.GetWorkflows());
            }

            return result;
        }
    }
}
