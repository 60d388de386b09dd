/*
 * Grid detection service contract; it declares no members.
 */
namespace Maps.Plugins.Interfaces.Services
{
    public interface IGridDetectionService
    {
    }
}
