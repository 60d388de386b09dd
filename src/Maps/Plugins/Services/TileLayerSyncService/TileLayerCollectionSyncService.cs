namespace Maps.Plugins.Services.TileLayerSyncService
{
    public class TileLayerCollectionSyncService
    {
    }
}
