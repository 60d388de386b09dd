using System;

namespace Maps.Plugins.Interfaces.Services
{
    public interface IApplicationService
    {
        /// <summary>The interface version that plug-in folders must name to be loaded.</summary>
        Version PluginInterfaceVersion { get; }
    }
}
