/*
 * License lookup per option, plus a description and logging of licenses.
 */
namespace Maps.Licensing.Interfaces
{
    public interface ILicenseService
    {
        License GetLicense(LicenseOptionName licenseOptionName);

        string LicenseInfoDescription { get; }

        void LogLicenses();
    }
}
