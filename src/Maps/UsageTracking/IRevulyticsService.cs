/*
 * Usage tracking: exposes the analytics SDK, sets its product data and starts it.
 */
using UsageAnalytics;

namespace Maps.UsageTracking
{
    public interface IRevulyticsService
    {
        UsageAnalyticsSdk revulyticsSDK { get; }

        void SetProductData(string productData);

        void Start();
    }
}
