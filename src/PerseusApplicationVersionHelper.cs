namespace Rendario.Applications.Perseus.App
{
    using System;
    using System.Diagnostics;
    using System.Reflection;

    /// <summary>
    /// Helper class to determine the Perseus Application version.
    /// </summary>
    public static class PerseusApplicationVersionHelper
    {
        /// <summary>
        /// Gets the file version of the executing assembly.
        /// </summary>
        /// <returns>File version extracted from the assembly</returns>
        public static Version GetVersion()
        {
            // Reads the file version of the assembly containing this helper, not the entry
            // executable.
            string location = Assembly.GetExecutingAssembly().Location;
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(location);
            return new Version(versionInfo.FileVersion);
        }
    }
}
