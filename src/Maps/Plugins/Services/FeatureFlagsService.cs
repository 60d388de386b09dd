// Stand-in for an outside or support service (updates, analytics, internet, bug reports, performance logs, feature flags); its work is not part of this build (see the top README.md).
namespace Maps.Plugins.Services
{
    public class FeatureFlagsService
    {
    }
}
