namespace Maps.Common.Services
{
    public class MapsServicesManager
    {
    }
}
