namespace Maps.Common.Services.Metadata
{
    public class MetadataService
    {
    }
}
