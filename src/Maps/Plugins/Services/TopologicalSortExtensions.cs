using System;
using System.Collections.Generic;

namespace Maps.Plugins.Services
{
    public static class TopologicalSortExtensions
    {
        /// <summary>
        /// Orders the items so that each comes after its dependencies, and otherwise keeps their
        /// order. A dependency that is not among the items is placed too.
        /// </summary>
        public static IEnumerable<T> TopologicalSort<T>(this IEnumerable<T> items, Func<T, IEnumerable<T>> dependencies)
        {
            var sorted = new List<T>();
            var visited = new HashSet<T>();
            foreach (var item in items)
            {
                Visit(item, dependencies, visited, sorted);
            }

            return sorted;
        }

        private static void Visit<T>(T item, Func<T, IEnumerable<T>> dependencies, HashSet<T> visited, List<T> sorted)
        {
            if (!visited.Add(item))
            {
                return;
            }

            foreach (var dependency in dependencies(item))
            {
                Visit(dependency, dependencies, visited, sorted);
            }

            sorted.Add(item);
        }
    }
}
