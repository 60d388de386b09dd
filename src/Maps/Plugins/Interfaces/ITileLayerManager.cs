/*
 * A plug-in's tile layer manager: which layers it serves and whether users can create them.
 */
using System;

namespace Maps.Plugins.Interfaces
{
    public interface ITileLayerManager
    {
        Guid PluginGuid { get; }

        bool IsUserCreatable { get; }

        bool CanServe(ITileLayer tileLayer);
    }
}
