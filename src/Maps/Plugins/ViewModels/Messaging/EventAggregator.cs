namespace Maps.Plugins.ViewModels.Messaging
{
    public class EventAggregator
    {
    }
}
