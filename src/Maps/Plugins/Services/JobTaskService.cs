namespace Maps.Plugins.Services
{
    public class JobTaskService
    {
    }
}
