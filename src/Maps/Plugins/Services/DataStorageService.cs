// Stand-in for work on images and layers (stitching, processing and their files); it is not part of this build (see the top README.md).
namespace Maps.Plugins.Services
{
    public class DataStorageService
    {
    }
}
