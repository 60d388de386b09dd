// Stand-in for a part of the user interface (screens, viewer, menus, messages); its work is not part of this build (see the top README.md).
namespace Maps.Plugins.Services
{
    public class ViewerService
    {
        public void Initialize()
        {
        }
    }
}
