namespace Maps.Plugins.Services.DataImportService
{
    public class DataImportService
    {
    }
}
