using Maps.Plugins.Interfaces.Services;

namespace Maps.Plugins.Services
{
    public class ProjectAutoSaveService : IProjectAutoSaveService
    {
    }
}
