/*
 * Project watcher contract; it declares no members.
 */
namespace Rendario.Applications.Perseus.Interfaces
{
    public interface IProjectWatcher
    {
    }
}
