/*
 * Service factory that also accepts services added through AddService.
 */
using Rendario.Applications.Perseus.Plugin.Interfaces;

namespace Rendario.Applications.Perseus.Interfaces
{
    public interface IServiceContainer : IServiceFactory
    {
        void AddService(object service);
    }
}
