/*
 * Keeps service objects in one list in registration order and finds them by type: GetService
 * returns the first object assignable to T, or null if none is, and GetServices yields every
 * match.
 */
using System.Collections.Generic;
using Rendario.Applications.Perseus.Interfaces;
using Rendario.Applications.Perseus.Plugin.Interfaces;

namespace Rendario.Applications.Perseus.App
{
    public class ServiceContainer : IServiceContainer, IServiceFactory
    {
        List<object> services;

        public ServiceContainer()
        {
            this.services = new List<object>();
        }

        /// <summary>
        /// When several services fit T, the one added first wins.
        /// </summary>
        public T GetService<T>(params object[] args) where T : class
        {
            foreach (object s in services)
            {
                if (s is T)
                    return s as T;
            }
            return null;
        }

        /// <summary>
        /// Iterator: the list is read only when enumerated, and AddService during that enumeration
        /// makes the List throw.
        /// </summary>
        public IEnumerable<T> GetServices<T>(params object[] args) where T : class
        {
            foreach (object s in services)
            {
                if (s is T)
                {
                    yield return s as T;
                }
            }
        }

        public void AddService(object service)
        {
            // Duplicates and null are stored as given; a null entry never matches a type.
            services.Add(service);
        }
    }

}
