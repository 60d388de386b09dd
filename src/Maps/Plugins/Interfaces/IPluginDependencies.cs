using System;
using System.Collections.Generic;

namespace Maps.Plugins.Interfaces
{
    public interface IPluginDependencies
    {
        /// <summary>Plug-ins that must be loaded for this one to be accepted.</summary>
        IList<Guid> PluginDependencies { get; }

        /// <summary>Plug-ins that must be initialized before this one.</summary>
        IEnumerable<Guid> InitializationDependencies { get; }
    }
}
