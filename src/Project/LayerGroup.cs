/*
 * A layer that holds child layers. The XmlArrayItem attributes let groups, previews and tile
 * layers nest and read back as their own types.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Rendario.Applications.Perseus.Project
{
    public class LayerGroup : Layer
    {
        [XmlArrayItem(typeof(LayerGroup))]
        [XmlArrayItem(typeof(PreviewLayer))]
        [XmlArrayItem(typeof(TileLayer))]
        public List<Layer> Layers { get; } = new List<Layer>();
    }
}
