namespace Maps.Plugins.Services
{
    public class DispatcherService
    {
    }
}
