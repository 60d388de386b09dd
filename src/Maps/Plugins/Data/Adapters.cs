/*
 * Shows project objects to plug-ins through their interfaces. A TileLayer adapter reads Guid and
 * PluginGuid from the wrapped layer on every access, so later changes to the layer show through.
 */
using System;
using Maps.Plugins.Interfaces;
using Rendario.Applications.Perseus.Project;

namespace Maps.Plugins.Data
{
    /// <summary>
    /// Plug-in interface views of project objects.
    /// </summary>
    public static class Adapters
    {
        public static ITileLayer CreateAdapter(TileLayer tileLayer)
        {
            return new TileLayerAdapter(tileLayer);
        }

        private class TileLayerAdapter : ITileLayer
        {
            private readonly TileLayer tileLayer;

            /// <summary>
            /// A null layer is accepted here and fails only when a property is first read.
            /// </summary>
            public TileLayerAdapter(TileLayer tileLayer)
            {
                this.tileLayer = tileLayer;
            }

            public Guid Guid => tileLayer.Guid;

            public Guid PluginGuid => tileLayer.PluginGuid;
        }
    }
}
