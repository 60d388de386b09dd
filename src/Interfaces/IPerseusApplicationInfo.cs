/*
 * Read-only facts about the application: its version, whether it runs as offline viewer, and the
 * current platform name.
 */
using System;

namespace Rendario.Applications.Perseus.Interfaces
{
    public interface IPerseusApplicationInfo
    {
        Version Version { get; }

        bool IsOfflineViewer { get; }

        string CurrentPlatform { get; }
    }
}
