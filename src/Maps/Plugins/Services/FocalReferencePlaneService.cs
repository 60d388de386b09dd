namespace Maps.Plugins.Services
{
    public class FocalReferencePlaneService
    {
    }
}
