using Rendario.Applications.Perseus.Interfaces;

namespace Maps.Common.Services
{
    /// <summary>
    /// The application's service container, set once at start.
    /// </summary>
    public static class MapsServices
    {
        public static IServiceContainer Current { get; set; }

        /// <summary>
        /// The first registered service of type T, or null if there is none.
        /// </summary>
        public static T GetService<T>() where T : class
        {
            return Current.GetService<T>();
        }
    }
}
