using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Workflow;
using Rendario.Applications.Perseus.Interfaces;

namespace Rendario.Applications.Perseus.Plugin.Offline
{
    /// <summary>
    /// The plug-in that works without a microscope: its microscope manager is the one made active
    /// when no other is there. Its GUID is the OfflinePluginGuid app setting.
    /// </summary>
    [Export(typeof(IPluginFactory))]
    public class OfflinePluginFactory : IPluginFactory, IServiceLocator
    {
        public static readonly Guid OfflinePluginGuid = new Guid("6f1d2c3e-8a47-4b5e-9c1a-0d3e5f7a9b21");
        private readonly object[] services = { new OfflineMicroscopeManager() };

        public Guid PluginGuid => OfflinePluginGuid;

        public string DisplayName => "Offline";

        public Version Version => GetType().Assembly.GetName().Version;

        public void Initialize(IServiceContainer serviceContainer)
        {
        }

        public T GetService<T>() where T : class
        {
            return GetServices<T>().FirstOrDefault();
        }

        public IEnumerable<T> GetServices<T>() where T : class
        {
            return services.OfType<T>();
        }

        public IEnumerable<IWorkflow> GetWorkflows()
        {
            return Enumerable.Empty<IWorkflow>();
        }

        public void Close()
        {
        }
    }
}
