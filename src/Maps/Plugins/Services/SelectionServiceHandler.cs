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
