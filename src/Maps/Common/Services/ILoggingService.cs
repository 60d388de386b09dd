/*
 * Logging contract: each call gives a severity and says who logged the message. Warnings and
 * errors can carry an exception, and a per-project log can be switched on for a project folder and
 * then off again.
 */
using System;
using Maps.Common.Services.Logging;

namespace Maps.Common.Services
{
    public interface ILoggingService
    {
        void LogInfo(string message, Originator originator);

        void LogWarning(string message, Originator originator, Exception exception);

        void LogError(string message, Originator originator, Exception exception);

        void LogTrace(string message, Originator originator);

        /// <summary>Opens the project log in the project folder.</summary>
        void SetProjectLog(string projectPath);

        void DisableProjectLog();
    }
}
