/*
 * Tile set template manager, identified by its plug-in's GUID.
 */
using System;

namespace Maps.Plugins.Interfaces
{
    public interface ITileSetTemplateManager
    {
        Guid PluginGuid { get; }
    }
}
