namespace Maps.Plugins.Services
{
    public class TileLayerCreationService
    {
    }
}
