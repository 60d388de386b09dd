using System.Collections.Generic;
using System.Xml.Serialization;

namespace Rendario.Applications.Perseus.Project
{
    /// <summary>
    /// A project, kept as one XML file in its folder.
    /// </summary>
    public class PerseusProject
    {
        public string DisplayName { get; set; }

        /// <summary>The project folder; set when the project is opened, not stored.</summary>
        [XmlIgnore]
        public string FileSystemLocation { get; set; }

        [XmlArrayItem(typeof(LayerGroup))]
        [XmlArrayItem(typeof(PreviewLayer))]
        public List<LayerGroup> LayerGroups { get; } = new List<LayerGroup>();
    }
}
