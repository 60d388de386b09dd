/*
 * Works out the data folders from the AppDataDir app setting under the user's roaming
 * application-data folder, with one subfolder per major.minor version. Other version folders are
 * listed as legacy paths. GetSettings hands out the one UserSettings object under any interface it
 * implements, and SaveSettings writes that same object back, so changes made through every
 * returned view are saved together.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml.Serialization;
using Maps.Common.PerseusBase.Settings;

namespace Maps.Common.PerseusBase
{
    /// <summary>
    /// Application data folders and the user settings, kept in a file in the current version's
    /// folder: read when the service is created, written by SaveSettings.
    /// </summary>
    public class ConfigurationService : IConfigurationService
    {
        private const string SettingsFileName = "UserSettings.xml";
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(UserSettings));
        private readonly UserSettings settings;

        public ConfigurationService(Version version)
        {
            AppDataDir = ConfigurationManager.AppSettings["AppDataDir"];
            AppDataFullPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppDataDir);
            CurrentVersionAppDataFullPath = Path.Combine(AppDataFullPath, version.ToString(2));
            LegacyVersionAppDataPaths = new Dictionary<Version, string>();
            // A missing root gives no legacy entries instead of throwing; only immediate
            // subfolders whose names parse as a Version count, so "3.13" is kept and "logs" is
            // skipped.
            foreach (var folder in Directory.Exists(AppDataFullPath) ? new DirectoryInfo(AppDataFullPath).GetDirectories() : new DirectoryInfo[0])
            {
                if (Version.TryParse(folder.Name, out Version folderVersion) && folder.FullName != CurrentVersionAppDataFullPath)
                {
                    LegacyVersionAppDataPaths[folderVersion] = folder.FullName;
                }
            }

            string settingsFile = Path.Combine(CurrentVersionAppDataFullPath, SettingsFileName);
            if (File.Exists(settingsFile))
            {
                using (var stream = File.OpenRead(settingsFile))
                {
                    // A malformed file makes the constructor throw; a missing file gives default
                    // settings.
                    settings = (UserSettings)serializer.Deserialize(stream);
                }
            }
            else
            {
                settings = new UserSettings();
            }
        }

        public string AppDataDir { get; }

        public string AppDataFullPath { get; }

        public string CurrentVersionAppDataFullPath { get; }

        public IDictionary<Version, string> LegacyVersionAppDataPaths { get; }

        public IEnumerable<string> LegacyAppDataPaths => LegacyVersionAppDataPaths.Values;

        public T GetSettings<T>() where T : class
        {
            // Returns null when UserSettings does not implement T.
            return settings as T;
        }

        public void SaveSettings()
        {
            // The version folder is created on the first save; File.Create replaces any earlier
            // file.
            Directory.CreateDirectory(CurrentVersionAppDataFullPath);
            using (var stream = File.Create(Path.Combine(CurrentVersionAppDataFullPath, SettingsFileName)))
            {
                serializer.Serialize(stream, settings);
            }
        }
    }
}
