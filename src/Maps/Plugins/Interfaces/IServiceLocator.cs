/*
 * Looks up one service, or all services, of a given type.
 */
using System.Collections.Generic;

namespace Maps.Plugins.Interfaces
{
    public interface IServiceLocator
    {
        T GetService<T>() where T : class;

        IEnumerable<T> GetServices<T>() where T : class;
    }
}
