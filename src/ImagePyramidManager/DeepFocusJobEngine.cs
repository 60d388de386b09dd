using Maps.Plugins.Interfaces;

namespace Rendario.Applications.Perseus.ImagePyramidManager
{
    public class DeepFocusJobEngine : IJobEngine
    {
    }
}
