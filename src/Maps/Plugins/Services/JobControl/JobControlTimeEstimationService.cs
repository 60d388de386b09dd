namespace Maps.Plugins.Services.JobControl
{
    public class JobControlTimeEstimationService
    {
    }
}
