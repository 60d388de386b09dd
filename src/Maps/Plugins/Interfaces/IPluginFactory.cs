/*
 * Entry point of one plug-in: its GUID, name and version, initialization with the service
 * container, then its services and workflows; Close ends it.
 */
using System;
using System.Collections.Generic;
using Maps.Plugins.Interfaces.Workflow;
using Rendario.Applications.Perseus.Interfaces;

namespace Maps.Plugins.Interfaces
{
    public interface IPluginFactory
    {
        Guid PluginGuid { get; }

        string DisplayName { get; }

        Version Version { get; }

        void Initialize(IServiceContainer serviceContainer);

        IEnumerable<T> GetServices<T>() where T : class;

        IEnumerable<IWorkflow> GetWorkflows();

        void Close();
    }
}
