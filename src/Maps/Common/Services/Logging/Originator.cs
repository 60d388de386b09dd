/*
 * Who a log entry came from: the application or Maps.
 */
namespace Maps.Common.Services.Logging
{
    public enum Originator
    {
        Application,
        Maps
    }
}
