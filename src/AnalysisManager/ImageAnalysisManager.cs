using Rendario.Applications.Perseus.Interfaces;

namespace Rendario.Applications.Perseus.AnalysisManager
{
    public class ImageAnalysisManager : IImageAnalysisManager
    {
        public ImageAnalysisManager(IPerseusApplication perseusApplication)
        {
        }

        public void Dispose()
        {
        }
    }
}
