/*
 * Read-only here, though UserSettings gives TrackUsage a setter and a default of true.
 */
namespace Maps.Common.PerseusBase.Settings
{
    public interface IUsageSettings
    {
        bool TrackUsage { get; }
    }
}
