namespace Maps.Plugins.Services
{
    public class LayerMergingService
    {
    }
}
