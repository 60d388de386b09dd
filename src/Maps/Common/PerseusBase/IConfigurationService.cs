using System;
using System.Collections.Generic;

namespace Maps.Common.PerseusBase
{
    public interface IConfigurationService
    {
        /// <summary>The application's folder name under the user's application data.</summary>
        string AppDataDir { get; }

        string AppDataFullPath { get; }

        string CurrentVersionAppDataFullPath { get; }

        /// <summary>The application data folders of the other versions, by version.</summary>
        IDictionary<Version, string> LegacyVersionAppDataPaths { get; }

        IEnumerable<string> LegacyAppDataPaths { get; }

        T GetSettings<T>() where T : class;

        void SaveSettings();
    }
}
