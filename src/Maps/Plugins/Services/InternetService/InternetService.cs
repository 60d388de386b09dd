namespace Maps.Plugins.Services.InternetService
{
    public class InternetService
    {
    }
}
