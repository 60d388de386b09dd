namespace Maps.Plugins.Services
{
    public class SystemLockService
    {
        public void Initialize()
        {
        }
    }
}
