/*
 * Describes one plugin folder entry, whether it is read from the configuration section or built in
 * code. Its three values are kept in the ConfigurationElement property store under their attribute
 * names. Folder is the element key, so within one configured collection each folder path is a
 * separate entry.
 */
namespace Rendario.Applications.Perseus.App
{
    using System.Configuration;

    public class PluginFolder : ConfigurationElement
    {
        private const string folderTag = "folder";
        private const string nameFilterTag = "nameFilter";
        private const string interfaceVersionTag = "interfaceVersion";

        /// <summary>
        /// The collection's CreateNewElement uses this constructor when the configuration system
        /// reads an element from the file.
        /// </summary>
        public PluginFolder()
        {
        }

        /// <summary>
        /// Used for entries built in code; nameFilter and interfaceVersion may be null, which
        /// leaves those values unset.
        /// </summary>
        public PluginFolder(string folder, string nameFilter, string interfaceVersion)
        {
            this.Folder = folder;
            this.NameFilter = nameFilter;
            this.InterfaceVersion = interfaceVersion;
        }

        [ConfigurationProperty(folderTag, IsRequired = true, IsKey = true)]
        public string Folder
        {
            get { return base[folderTag] as string; }
            set { base[folderTag] = value; }
        }

        [ConfigurationProperty(nameFilterTag, IsRequired = false, IsKey = false, DefaultValue = null)]
        public string NameFilter
        {
            get { return base[nameFilterTag] as string; }
            set { base[nameFilterTag] = value; }
        }

        /// <summary>
        /// The version is kept as text; nothing here parses or checks it.
        /// </summary>
        [ConfigurationProperty(interfaceVersionTag, IsRequired = false, IsKey = false, DefaultValue = null)]
        public string InterfaceVersion
        {
            get { return base[interfaceVersionTag] as string; }
            set { base[interfaceVersionTag] = value; }
        }
    }
}
