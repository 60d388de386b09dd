using System;
using System.Collections.Generic;

namespace Maps.Common.PerseusBase
{
    public class ConfigurationProvider
    {
        public ConfigurationProvider(Version version, string appDataDir, string appDataFullPath, IEnumerable<string> legacyVersionAppDataPaths)
        {
        }

        public void Initialize()
        {
        }
    }
}
