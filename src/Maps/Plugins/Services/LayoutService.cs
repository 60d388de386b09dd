namespace Maps.Plugins.Services
{
    public class LayoutService
    {
        public LayoutService(UIPopulationService uIPopulationService)
        {
        }

        public void Initialize()
        {
        }
    }
}
