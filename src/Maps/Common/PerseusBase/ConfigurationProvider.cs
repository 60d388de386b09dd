// Stand-in for work of the stage, holders, tile sets and acquisition jobs; it is not part of this build (see the top README.md).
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
