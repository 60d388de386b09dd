// Stand-in for work of the stage, holders, tile sets and acquisition jobs; it is not part of this build (see the top README.md).
using System.Collections.Generic;
using Rendario.Applications.Perseus.Interfaces;

namespace Rendario.Applications.Perseus.HolderManager
{
    public class HolderManager
    {
        public HolderManager(IServiceContainer serviceContainer, string appDataFullPath, IEnumerable<string> legacyAppDataPaths)
        {
        }
    }
}
