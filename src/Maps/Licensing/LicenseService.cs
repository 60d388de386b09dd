using System;
using Maps.Common.Services;
using Maps.Common.Services.Logging;
using Maps.Licensing.Interfaces;
using Maps.UsageTracking;

namespace Maps.Licensing
{
    /// <summary>
    /// The licensing system is not part of this build: no licence key exists and none is made, so
    /// every licence option stays inactive.
    /// </summary>
    public class LicenseService : ILicenseService
    {
        private readonly ILoggingService loggingService;
        private readonly bool isOfflineViewer;

        public LicenseService(ILoggingService loggingService, IRevulyticsService revulyticsService, string licenseFolder, bool isOfflineViewer)
        {
            this.loggingService = loggingService;
            this.isOfflineViewer = isOfflineViewer;
        }

        public string LicenseInfoDescription => $"License: no licence activated{(isOfflineViewer ? ", offline viewer" : string.Empty)}";

        public License GetLicense(LicenseOptionName licenseOptionName)
        {
            return new License();
        }

        public void LogLicenses()
        {
            foreach (LicenseOptionName option in Enum.GetValues(typeof(LicenseOptionName)))
            {
                loggingService.LogInfo($"License option {option}: activated {GetLicense(option).IsActivated}", Originator.Maps);
            }
        }
    }
}
