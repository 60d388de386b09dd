/*
 * Plug-in interoperability contract; it declares no members.
 */
namespace Maps.Plugins.Interfaces
{
    public interface IPluginInteroperability
    {
    }
}
