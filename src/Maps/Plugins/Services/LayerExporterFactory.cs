namespace Maps.Plugins.Services
{
    public class LayerExporterFactory
    {
    }
}
