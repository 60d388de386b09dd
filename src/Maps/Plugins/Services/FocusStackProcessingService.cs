namespace Maps.Plugins.Services
{
    public class FocusStackProcessingService
    {
    }
}
