// Stand-in for a microscope plug-in (see README.md in this folder).
using System;
using Maps.Plugins.Interfaces;

namespace Rendario.Applications.Perseus.Plugin.TEM.Manager
{
    /// <summary>A microscope that is always connected.</summary>
    public class TemMicroscopeManager : IMicroscopeManager
    {
        public Guid PluginGuid => TemPluginFactory.TemPluginGuid;

        public bool IsConnected => true;

        public string MicroscopeModel => "TEM Stand-in";

        public string MicroscopeVersion => "1.0";

        public event EventHandler ConnectionStateChanged
        {
            add { }
            remove { }
        }
    }
}
