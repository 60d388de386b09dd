namespace Maps.Plugins.Services
{
    public class LayerExportService
    {
        public LayerExportService(LayerExporterFactory layerExporterFactory)
        {
        }
    }
}
