namespace Maps.Plugins.Services
{
    public class ApplicationHotKeysService
    {
    }
}
