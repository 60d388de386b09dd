/*
 * Each instance owns one SDK object, created along with it. SetProductData and Start pass straight
 * through to the SDK, and Start then writes one info line with the SDK's state.
 */
using Maps.Common.Services;
using Maps.Common.Services.Logging;
using UsageAnalytics;

namespace Maps.UsageTracking
{
    /// <summary>
    /// Usage tracking through the analytics SDK.
    /// </summary>
    public class RevulyticsService : IRevulyticsService
    {
        private readonly ILoggingService loggingService;

        public RevulyticsService(ILoggingService loggingService)
        {
            this.loggingService = loggingService;
        }

        public UsageAnalyticsSdk revulyticsSDK { get; } = new UsageAnalyticsSdk();

        public void SetProductData(string productData)
        {
            revulyticsSDK.SetProductData(productData);
        }

        public void Start()
        {
            revulyticsSDK.Start();
            // Logged after Start, so the line shows whether tracking started and whether the user
            // opted out.
            loggingService.LogInfo($"Usage tracking for '{revulyticsSDK.ProductData}': started {revulyticsSDK.IsStarted}, opted out {revulyticsSDK.IsOptedOut}", Originator.Maps);
        }
    }
}
