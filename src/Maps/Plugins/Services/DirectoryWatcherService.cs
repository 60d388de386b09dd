namespace Maps.Plugins.Services
{
    public class DirectoryWatcherService
    {
    }
}
