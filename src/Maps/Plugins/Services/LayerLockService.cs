namespace Maps.Plugins.Services
{
    public class LayerLockService
    {
        public void ClearLocks()
        {
        }
    }
}
