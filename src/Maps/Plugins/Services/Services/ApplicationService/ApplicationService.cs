/*
 * Application service that reports plug-in interface version 1.0, fixed when it is built; its
 * Initialize does nothing.
 */
using System;
using Maps.Plugins.Interfaces.Services;
using Rendario.Applications.Perseus.Interfaces;

namespace Maps.Plugins.Services.Services.ApplicationService
{
    public class ApplicationService : IApplicationService
    {
        public ApplicationService(IPerseusApplication perseusApplication)
        {
        }

        public Version PluginInterfaceVersion { get; } = new Version(1, 0);

        public void Initialize()
        {
        }
    }
}
