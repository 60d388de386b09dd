/*
 * A single instance builds one LogWriter the first time it is used, and all calls pass through
 * Write. Write turns each call into a LogEntry whose categories pick the listeners. The Project
 * category and ProjectLevelTraceListener's own event category share one project listener, which
 * gets its attributes from app settings. SetProjectLog and DisableProjectLog only report project
 * start and stop to that listener's static methods.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Maps.Common.Services;
using Maps.Common.Services.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Filters;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;
using Rendario.Applications.Perseus.App;

namespace Maps.LoggingService
{
    /// <summary>
    /// Logs through the Enterprise Library logging block. Every entry passes PerseusLogFilter; the
    /// File target goes to the rolling log file in the log folder, the Database target to the open
    /// project's log through ProjectLevelTraceListener.
    /// </summary>
    public class LoggingService : ILoggingService, IAdapterLoggingService
    {
        private const string FileCategory = "General";
        private const string DatabaseCategory = "Project";
        /// <summary>
        /// 10240 KB is 10 MB (10,485,760 bytes) per file before it rolls.
        /// </summary>
        private const int LogRollSizeKB = 10240;

        /// <summary>App settings with this prefix are the project log listener's attributes.</summary>
        private const string ProjectLogSettingPrefix = "ProjectLog.";

        /// <summary>
        /// Set up by the static initializer, so the log writer is configured once, before Instance
        /// is first used.
        /// </summary>
        public static LoggingService Instance { get; } = new LoggingService();

        private LoggingService()
        {
            var settings = ConfigurationManager.AppSettings;
            // All three parts come from app settings. A missing one makes Path.Combine throw,
            // which appears as a type initialization failure on the first use of Instance.
            string logFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), settings["AppDataDir"], settings["LogFolder"], settings["LogFileName"]);
            // There is no header, footer or formatter. Archives get a yyyy-MM-dd stamp and,
            // through Increment, a sequence number. RollInterval.None means the file rolls by size
            // only.
            var fileListener = new RollingFlatFileTraceListener(logFile, null, null, null, LogRollSizeKB, "yyyy-MM-dd", RollFileExistsBehavior.Increment, RollInterval.None);
            var projectListener = new ProjectLevelTraceListener();
            // For example, the setting "ProjectLog.x" becomes the listener attribute "x".
            foreach (string key in settings.AllKeys.Where(key => key.StartsWith(ProjectLogSettingPrefix)))
            {
                projectListener.Attributes[key.Substring(ProjectLogSettingPrefix.Length)] = settings[key];
            }

            // An entry reaches every listener mapped to one of its categories; an entry in both
            // categories reaches both listeners.
            Logger.SetLogWriter(new LogWriter(
                new LogFilter[] { new PerseusLogFilter("PerseusLogFilter") },
                new Dictionary<string, IEnumerable<TraceListener>>
                {
                    { FileCategory, new TraceListener[] { fileListener } },
                    { DatabaseCategory, new TraceListener[] { projectListener } },
                    { ProjectLevelTraceListener.EventCategory, new TraceListener[] { projectListener } }
                }));
        }

        public void LogInfo(string message, Originator originator)
        {
            Write(message, TraceEventType.Information, originator, null);
        }

        public void LogInfo(string message, Originator originator, LogTarget logTarget)
        {
            Write(message, TraceEventType.Information, originator, null, logTarget);
        }

        public void LogWarning(string message, Originator originator, Exception exception)
        {
            Write(message, TraceEventType.Warning, originator, exception);
        }

        public void LogError(string message, Originator originator, Exception exception)
        {
            Write(message, TraceEventType.Error, originator, exception);
        }

        public void LogTrace(string message, Originator originator)
        {
            Write(message, TraceEventType.Verbose, originator, null);
        }

        public void SetProjectLog(string projectPath)
        {
            ProjectLevelTraceListener.ReportProjectStart(projectPath);
        }

        public void DisableProjectLog()
        {
            ProjectLevelTraceListener.ReportProjectStop();
        }

        /// <summary>
        /// When no target is given, entries go to both logs. LogTarget is tested as flags, so File
        /// | Database adds both categories.
        /// </summary>
        private static void Write(string message, TraceEventType severity, Originator originator, Exception exception, LogTarget logTarget = LogTarget.File | LogTarget.Database)
        {
            // The exception's ToString text, which includes its stack trace, follows the message
            // on a new line.
            var entry = new LogEntry { Message = exception == null ? message : message + Environment.NewLine + exception, Severity = severity };
            // Stored as the enum name, for example "Maps".
            entry.ExtendedProperties["originator"] = originator.ToString();
            if (logTarget.HasFlag(LogTarget.File))
            {
                entry.Categories.Add(FileCategory);
            }

            if (logTarget.HasFlag(LogTarget.Database))
            {
                entry.Categories.Add(DatabaseCategory);
            }

            Logger.Write(entry);
        }
    }
}
