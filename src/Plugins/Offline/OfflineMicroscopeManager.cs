/*
 * Acts as the microscope manager of the offline plug-in: always disconnected, with model "Offline"
 * and an empty version.
 */
using System;
using Maps.Plugins.Interfaces;

namespace Rendario.Applications.Perseus.Plugin.Offline
{
    /// <summary>
    /// The manager of no microscope: never connected.
    /// </summary>
    public class OfflineMicroscopeManager : IMicroscopeManager
    {
        public Guid PluginGuid => OfflinePluginFactory.OfflinePluginGuid;

        public bool IsConnected => false;

        public string MicroscopeModel => "Offline";

        public string MicroscopeVersion => string.Empty;

        /// <summary>
        /// Handlers are discarded, so they are never called; the connection state never changes
        /// anyway.
        /// </summary>
        public event EventHandler ConnectionStateChanged
        {
            add { }
            remove { }
        }
    }
}
