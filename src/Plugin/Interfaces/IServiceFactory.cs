/*
 * Gets a service of a given type, with optional arguments.
 */
namespace Rendario.Applications.Perseus.Plugin.Interfaces
{
    public interface IServiceFactory
    {
        T GetService<T>(params object[] args) where T : class;
    }
}
