namespace Rendario.Applications.Common.Services.PerformanceLoggingService
{
    public class PerformanceLoggingService : IPerformanceLoggingService
    {
        public void Dispose()
        {
        }
    }
}
