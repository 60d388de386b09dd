namespace Maps.Plugins.Services.Services.TfsDataReaderService
{
    public class TfsDataReaderService
    {
    }
}
