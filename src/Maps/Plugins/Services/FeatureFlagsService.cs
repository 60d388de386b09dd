namespace Maps.Plugins.Services
{
    public class FeatureFlagsService
    {
    }
}
