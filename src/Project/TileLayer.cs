using System;

namespace Rendario.Applications.Perseus.Project
{
    /// <summary>
    /// A layer of tiles, served by a tile layer manager of the plug-in that made it.
    /// </summary>
    public class TileLayer : Layer
    {
        public Guid Guid { get; set; }

        public Guid PluginGuid { get; set; }
    }
}
