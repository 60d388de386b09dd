using Rendario.Applications.Perseus.Interfaces;

namespace Maps.Plugins.Services
{
    public class ImageDataService
    {
        public ImageDataService(IImagePyramidManager imagePyramidManager)
        {
        }

        public void Initialize()
        {
        }
    }
}
