// Stand-in for a microscope plug-in (see README.md in this folder).
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Workflow;
using Rendario.Applications.Perseus.Interfaces;

namespace Rendario.Applications.Perseus.Plugin.TEM.Manager
{
    [Export(typeof(IPluginFactory))]
    public class TemPluginFactory : IPluginFactory, IServiceLocator
    {
        public static readonly Guid TemPluginGuid = new Guid("0b6a4f0e-2d5c-4e8b-a3f1-7c9d2e4b6a18");
        private readonly object[] services = { new TemMicroscopeManager(), new TemTileLayerManager() };

        public Guid PluginGuid => TemPluginGuid;

        public string DisplayName => "TEM stand-in";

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
