/*
 * Has no members, yet UserSettings implements it, like IProcessingServiceSettings.
 */
namespace Maps.Common.PerseusBase.Settings
{
    public interface IStitchingSettings
    {
    }
}
