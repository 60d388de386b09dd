using System;
using Maps.Plugins.Interfaces;

namespace Rendario.Applications.Perseus.ImagePyramidManager
{
    public class MipJobEngine : IJobEngine, IDisposable
    {
        public void Initialize(IPluginContainer pluginContainer)
        {
        }

        public void Dispose()
        {
        }
    }
}
