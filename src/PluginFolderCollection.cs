/*
 * Holds the folder entries of the plugin configuration section. It creates each element as a
 * PluginFolder and keys it by its folder path.
 */
namespace Rendario.Applications.Perseus.App
{
    using System.Collections.Generic;
    using System.Configuration;

    public class PluginFolderCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Gets plugin folders.
        /// </summary>
        public IList<PluginFolder> PluginFolders
        {
            // A new list is copied on each read, so items added to the returned list never reach
            // the configured collection.
            get
            {
                List<PluginFolder> result = new List<PluginFolder>();
                foreach (PluginFolder pf in this)
                {
                    result.Add(pf);
                }

                return result;
            }
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((PluginFolder)element).Folder;
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new PluginFolder();
        }
    }
}
