namespace Maps.Plugins.Services.BugReportService
{
    public class BugReportService
    {
    }
}
