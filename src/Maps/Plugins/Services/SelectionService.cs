namespace Maps.Plugins.Services
{
    public class SelectionService
    {
        public void Initialize()
        {
        }
    }
}
