namespace Maps.Plugins.Services
{
    public class ViewerSuspendService
    {
    }
}
