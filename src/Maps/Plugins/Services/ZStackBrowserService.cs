namespace Maps.Plugins.Services
{
    public class ZStackBrowserService
    {
        public void Initialize()
        {
        }
    }
}
