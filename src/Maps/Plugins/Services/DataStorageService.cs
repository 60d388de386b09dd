namespace Maps.Plugins.Services
{
    public class DataStorageService
    {
    }
}
