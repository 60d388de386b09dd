namespace Maps.Plugins.Services.AnalyticsService
{
    public class AnalyticsService
    {
    }
}
