namespace Maps.Plugins.Views.Services.ScreenSaverService
{
    public class ScreenSaverService
    {
    }
}
