// Stand-in for the usage-analytics vendor SDK, an outside service that is not rebuilt: it keeps
// what it is told and sends nothing anywhere.
namespace UsageAnalytics
{
    public class UsageAnalyticsSdk
    {
        public string ProductData { get; private set; }

        public bool IsOptedOut { get; private set; }

        /// <summary>True once started by a user who has not opted out.</summary>
        public bool IsStarted { get; private set; }

        public void SetProductData(string productData)
        {
            ProductData = productData;
        }

        public void OptOut()
        {
            IsOptedOut = true;
        }

        public void Start()
        {
            IsStarted = !IsOptedOut;
        }
    }
}
