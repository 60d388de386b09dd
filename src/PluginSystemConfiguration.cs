/*
 * Reads the plugin section: the default assembly name filter, the per-user configuration folder
 * and the configured folder collection. GetPluginFolders returns the configured folders and,
 * unless only defaults are wanted, adds one entry per readable XML file in that per-user folder. A
 * file that cannot be loaded, or that has no usable folder attribute, is logged as a warning and
 * skipped, so one bad file does not stop the others. CreateDefaultConfiguration gives an instance
 * that carries only the declared defaults.
 */
namespace Rendario.Applications.Perseus.App
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Xml;
    using Maps.Plugins.Services;

    /// <summary>
    /// Plugin System Configuration.
    /// </summary>
    public class PluginSystemConfiguration : ConfigurationSection
    {
        /// <summary>
        /// Appears only in error messages; the name of the XML root element is never checked.
        /// </summary>
        private const string pluginNodeTag = "Plugin";
        private const string pluginGuidAttributeTag = "guid";

        private const string pluginFolderNodeTag = "PluginFolder";
        private const string pluginFolderPathAttributeTag = "folder";
        private const string pluginNameFilterAttributeTag = "nameFilter";
        private const string pluginInterfaceVersionAttributeTag = "interfaceVersion";
        private const string pluginConfigurationFolderTag = "pluginConfigurationFolder";
        /// <summary>
        /// A relative path, joined to the user's application data folder in GetPluginFolders unless
        /// the configuration overrides it.
        /// </summary>
        private const string pluginConfigurationFolder = @"Brimerel Scientific Maps\MapsPlugins";

        private const string defaultNameFilterTag = "defaultNameFilter";
        private const string pluginFoldersTag = "pluginFolders";

        /// <summary>
        /// Gets default name pattern filter for plugin assemblies located in plugin folders.
        /// </summary>
        [ConfigurationProperty(defaultNameFilterTag, DefaultValue = "*.Plugin.dll", IsRequired = false)]
        public string DefaultNameFilter
        {
            // Whitespace is trimmed, so a configured " *.Plugin.dll " still works as a file
            // pattern; when the attribute is absent the declared default is returned.
            get { return (base[defaultNameFilterTag] as string).Trim(); }
        }

        [ConfigurationProperty(pluginConfigurationFolderTag, DefaultValue = pluginConfigurationFolder, IsRequired = false)]
        public string PluginConfigurationFolder
        {
            get
            {
                return base[pluginConfigurationFolderTag] as string;
            }
        }

        /// <summary>
        /// Gets collection of plugin folders to be scanned for plugins.
        /// </summary>
        [ConfigurationProperty(pluginFoldersTag, IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(PluginFolderCollection), AddItemName = "addFolder", ClearItemsName = "clearFolders", RemoveItemName = "removeFolder")]
        public PluginFolderCollection PluginFolderCollection
        {
            get
            {
                return base[pluginFoldersTag] as PluginFolderCollection;
            }
        }

        /// <summary>
        /// Creates the default plugin configuration.
        /// </summary>
        /// <returns>Default plugin configuration</returns>
        public static PluginSystemConfiguration CreateDefaultConfiguration()
        {
            // Nothing is read from a file here, so every property returns its declared default.
            PluginSystemConfiguration configuration = new PluginSystemConfiguration();
            return configuration;
        }

        /// <summary>
        /// With defaultPluginsOnly true, only the configured folders are returned. Otherwise, XML
        /// entries are appended to the copied list and not to the configuration.
        /// </summary>
        public IList<PluginFolder> GetPluginFolders(bool defaultPluginsOnly)
        {
            IList<PluginFolder> folderList = this.PluginFolderCollection.PluginFolders;

            if (defaultPluginsOnly == false)
            {
                // If PluginConfigurationFolder is an absolute path, Path.Combine returns it
                // unchanged and the application data folder is ignored.
                string folderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), this.PluginConfigurationFolder);
                if (Directory.Exists(folderPath))
                {
                    DirectoryInfo directory = new DirectoryInfo(folderPath);
                    // Only files directly inside the folder are read; subfolders are not searched.
                    foreach (FileInfo xmlFile in directory.GetFiles("*.xml"))
                    {
                        AddXmlConfiguration(xmlFile.FullName, folderList);
                    }
                }
            }

            return folderList;
        }

        private void AddXmlConfiguration(string xmlFilePath, IList<PluginFolder> folderList)
        {
            try
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(xmlFilePath);

                // Read folder path
                XmlNode pluginFolderNode = xDoc.DocumentElement.SelectSingleNode(pluginFolderNodeTag);
                // SelectSingleNode takes only the first PluginFolder child of the root, so a file
                // adds at most one folder.
                if (pluginFolderNode == null)
                {
                    throw new Exception("XML missing correct nodes: " + pluginNodeTag + "\\" + pluginFolderNodeTag);
                }

                string folder = null;

                if (pluginFolderNode.Attributes[pluginFolderPathAttributeTag] != null)
                {
                    folder = pluginFolderNode.Attributes[pluginFolderPathAttributeTag].Value.Trim();
                }

                // An attribute that is missing or holds only whitespace is empty after the Trim
                // above, and the whole file is rejected.
                if (String.IsNullOrEmpty(folder))
                {
                    throw new Exception("XML " + pluginNodeTag + "\\" + pluginFolderNodeTag + " \"" + pluginFolderPathAttributeTag + "\" attribute not specified.");
                }

                string nameFilter = null;

                // Unlike the folder, the filter and version are kept exactly as written, and an
                // absent attribute stores null.
                if (pluginFolderNode.Attributes[pluginNameFilterAttributeTag] != null)
                {
                    nameFilter = pluginFolderNode.Attributes[pluginNameFilterAttributeTag].Value;
                }

                string interfaceVersion = null;

                if (pluginFolderNode.Attributes[pluginInterfaceVersionAttributeTag] != null)
                {
                    interfaceVersion = pluginFolderNode.Attributes[pluginInterfaceVersionAttributeTag].Value;
                }

                // Add the folder
                folderList.Add(new PluginFolder(folder, nameFilter, interfaceVersion));
            }
            catch (Exception e)
            {
                // Only the message text is logged. The file adds no folder, and the remaining XML
                // files are still processed.
                Log.Warning("Plugin configuration error when reading " + xmlFilePath + ":\r\n" + e.Message);
            }
        }
    }
}
