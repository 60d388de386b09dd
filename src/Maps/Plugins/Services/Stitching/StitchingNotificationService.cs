namespace Maps.Plugins.Services.Stitching
{
    public class StitchingNotificationService
    {
    }
}
