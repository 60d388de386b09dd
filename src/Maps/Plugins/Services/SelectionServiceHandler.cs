// Stand-in for a part of the user interface (screens, viewer, menus, messages); its work is not part of this build (see the top README.md).
using Rendario.Applications.Perseus.Interfaces;

namespace Maps.Plugins.Services
{
    public class SelectionServiceHandler
    {
        public void Initialize(IProjectWatcher projectWatcher)
        {
        }
    }
}
