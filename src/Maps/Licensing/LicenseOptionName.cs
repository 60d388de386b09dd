/*
 * License options that can be asked for; there is one, PlatformStitching.
 */
namespace Maps.Licensing
{
    public enum LicenseOptionName
    {
        PlatformStitching
    }
}
