namespace Maps.Plugins.Services
{
    public class HistogramService
    {
    }
}
