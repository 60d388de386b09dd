/*
 * Plug-in view of a tile layer: its own GUID and its plug-in's GUID.
 */
using System;

namespace Maps.Plugins.Interfaces
{
    public interface ITileLayer
    {
        Guid Guid { get; }

        Guid PluginGuid { get; }
    }
}
