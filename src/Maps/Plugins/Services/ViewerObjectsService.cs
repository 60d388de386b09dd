using Rendario.Applications.Perseus.Interfaces;

namespace Maps.Plugins.Services
{
    public class ViewerObjectsService
    {
        public void Initialize(IProjectWatcher projectWatcher)
        {
        }
    }
}
