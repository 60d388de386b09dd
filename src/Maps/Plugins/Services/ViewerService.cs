namespace Maps.Plugins.Services
{
    public class ViewerService
    {
        public void Initialize()
        {
        }
    }
}
