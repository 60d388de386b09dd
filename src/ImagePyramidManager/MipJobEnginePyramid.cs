using Maps.Plugins.Interfaces;
using Rendario.Applications.Perseus.Interfaces;

namespace Rendario.Applications.Perseus.ImagePyramidManager
{
    public class MipJobEnginePyramid : IJobEngine
    {
        public MipJobEnginePyramid(IPerseusApplication perseusApplication)
        {
        }
    }
}
