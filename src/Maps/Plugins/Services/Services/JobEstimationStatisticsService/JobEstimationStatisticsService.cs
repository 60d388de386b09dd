namespace Maps.Plugins.Services.Services.JobEstimationStatisticsService
{
    public class JobEstimationStatisticsService
    {
    }
}
