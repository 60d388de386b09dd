/*
 * One plug-in's microscope manager: its connection state with a change event, and the connected
 * microscope's model and version.
 */
using System;

namespace Maps.Plugins.Interfaces
{
    public interface IMicroscopeManager
    {
        Guid PluginGuid { get; }

        bool IsConnected { get; }

        string MicroscopeModel { get; }

        string MicroscopeVersion { get; }

        event EventHandler ConnectionStateChanged;
    }
}
