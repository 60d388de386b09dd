namespace Maps.Plugins.Services
{
    public class WorkflowService
    {
    }
}
