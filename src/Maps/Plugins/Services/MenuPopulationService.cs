namespace Maps.Plugins.Services
{
    public class MenuPopulationService
    {
        public void Initialize()
        {
        }
    }
}
