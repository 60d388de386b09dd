/*
 * Logging call that lets the caller choose which log targets receive the entry.
 */
namespace Maps.Common.Services.Logging
{
    public interface IAdapterLoggingService
    {
        void LogInfo(string message, Originator originator, LogTarget logTarget);
    }
}
