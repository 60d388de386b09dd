/*
 * Holds the loaded plug-ins in an untyped dictionary and finds one by GUID. It gathers services of
 * a type from all plug-ins or from one, and closes them all.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Maps.Plugins.Interfaces
{
    public interface IPluginContainer
    {
        IDictionary Plugins { get; }

        IPluginFactory GetPlugin(Guid pluginGuid);

        IEnumerable<T> GetServices<T>(params object[] args) where T : class;

        T GetService<T>(Guid pluginGuid, params object[] args) where T : class;

        void AddCurrentService(object pluginService);

        void ClosePlugins();
    }
}
