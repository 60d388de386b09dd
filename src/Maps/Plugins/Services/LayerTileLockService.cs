namespace Maps.Plugins.Services
{
    public class LayerTileLockService
    {
        public void ClearLocks()
        {
        }
    }
}
