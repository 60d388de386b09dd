// Stand-in for a microscope plug-in (see README.md in this folder).
using System;
using Maps.Plugins.Interfaces;

namespace Rendario.Applications.Perseus.Plugin.TEM.Manager
{
    /// <summary>Serves the tile layers made by this plug-in.</summary>
    public class TemTileLayerManager : ITileLayerManager
    {
        public Guid PluginGuid => TemPluginFactory.TemPluginGuid;

        public bool IsUserCreatable => true;

        public bool CanServe(ITileLayer tileLayer)
        {
            return tileLayer.PluginGuid == PluginGuid;
        }
    }
}
