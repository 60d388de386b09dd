using Rendario.Applications.Perseus.Interfaces;

namespace Rendario.Applications.Perseus.Project
{
    public class ProjectWatcher : IProjectWatcher
    {
    }
}
