namespace Maps.Plugins.Services
{
    public class UIPopulationService
    {
        public void Initialize()
        {
        }
    }
}
