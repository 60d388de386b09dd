using Maps.Common.OpenCV;

namespace Maps.Plugins.Services
{
    public class ImageProcessingService
    {
        public ImageProcessingService(ImageDataService imageDataService, OpenCV openCV)
        {
        }
    }
}
