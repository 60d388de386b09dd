namespace Maps.Common.LUT
{
    public class LookupTableService
    {
    }
}
