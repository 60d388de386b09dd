namespace Maps.Plugins.Services.NotificationsService
{
    public class NotificationsService
    {
    }
}
