namespace Maps.Plugins.Services.AutoUpdateService
{
    public class AutoUpdateService
    {
    }
}
