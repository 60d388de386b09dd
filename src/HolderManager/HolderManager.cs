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
