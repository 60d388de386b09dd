/*
 * Holder provider contract for plug-ins; it declares no members.
 */
namespace Maps.Plugins.Interfaces
{
    public interface IHolderProvider
    {
    }
}
