namespace Maps.Plugins.Services
{
    public class FileIoWrapperService
    {
    }
}
