// Stand-in for work on images and layers (stitching, processing and their files); it is not part of this build (see the top README.md).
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
