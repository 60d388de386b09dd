/*
 * Forwards application log messages at four severities to one shared logging service, tagging each
 * one with the Application originator.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Maps.Common.Services;
using Maps.Common.Services.Logging;
using Rendario.Applications.Perseus.Project;
using System.Xml.Serialization;
using System.Xml.Schema;
using Maps.Plugins;
using Maps.Plugins.ViewModels;
using Maps.Plugins.Views;
using Maps.Plugins.Services;
using Rendario.Applications.Perseus.JobDirector;
using Rendario.Applications.Perseus.App;

namespace Rendario.Applications.Perseus.App
{
    static class Log
    {
        /// <summary>
        /// Resolved once, when the class is first used, and shared by every later call.
        /// </summary>
        static readonly ILoggingService loggingService = MapsServices.GetService<ILoggingService>();

        public static void Info(string logMessage)
        {
            loggingService.LogInfo(logMessage, Originator.Application);
        }

        public static void Warning(string logMessage)
        {
            // Passes null for the exception, so a warning with no exception uses the same service
            // call as the two-argument overload.
            loggingService.LogWarning(logMessage, Originator.Application, null);
        }

        /// <summary>
        /// The exception defaults to null, so callers may log an error with only a message.
        /// </summary>
        public static void Error(string logMessage, Exception exception = null)
        {
            loggingService.LogError(logMessage, Originator.Application, exception);
        }

        public static void Warning(string logMessage, Exception exception)
        {
            loggingService.LogWarning(logMessage, Originator.Application, exception);
        }

        public static void Trace(string logMessage)
        {
            loggingService.LogTrace(logMessage, Originator.Application);
        }
    }
}
