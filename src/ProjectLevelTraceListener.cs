/*
 * Sends log entries into one rolling flat file per project, opened and closed by project events. A
 * Start entry in the ProjectEvents category whose ProjectPathKey property is a string closes any
 * open file and opens a RollingFlatFileTraceListener under that path, configured from this
 * listener's attributes. A Stop entry in that category closes it. Other LogEntry data goes to the
 * open file, which is flushed after each write, and archived files are purged on the first write
 * and every 128th write after it. All state is static behind one lock, so every instance shares
 * one file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Maps.Common.Various;
using System.Configuration;

namespace Rendario.Applications.Perseus.App
{
    /// <summary>
    /// The attribute lets Enterprise Library configuration declare this listener as a custom
    /// listener; that configuration supplies the Attributes read when a file is opened.
    /// </summary>
    [ConfigurationElementType(typeof(Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.CustomTraceListenerData))]
    public class ProjectLevelTraceListener : CustomTraceListener
    {
        /// <summary>
        /// Guards the three static fields below, which all instances share.
        /// </summary>
        private static object traceLock = new object();

        /// <summary>
        /// Null when no project is open; writes are then silently dropped.
        /// </summary>
        private static RollingFlatFileTraceListener trace;
        /// <summary>
        /// Counts writes since the last purge; it is reset to 0 when a file opens and wraps at 128.
        /// </summary>
        private static int traceCounter;
        private static RollingFlatFilePurger purger;

        public const string ProjectPathKey = "ProjectPathKey";
        public const string EventCategory = "ProjectEvents";

        /// <summary>
        /// Plain text writes end in WriteLine, which always throws, so only TraceData produces
        /// output.
        /// </summary>
        public override void Write(string message)
        {
            this.WriteLine(message);
        }

        public override void WriteLine(string message)
        {
            throw new InvalidOperationException("Don't use ProjectLevelTraceListener.WriteLine. Embedded RollingFlatFileTraceListener.WriteLine doesn't do rolling.");
        }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            // Data that is not a LogEntry is ignored entirely.
            LogEntry logEntry = data as LogEntry;
            if (logEntry != null)
            {
                // Handle project-start and project-stop at this level.
                if (logEntry.Severity == TraceEventType.Start
                    && logEntry.Categories.Contains(EventCategory)
                    && logEntry.ExtendedProperties.ContainsKey(ProjectPathKey))
                {
                    string projectPath = logEntry.ExtendedProperties[ProjectPathKey] as string;
                    // If the path is not a string, no file is opened, but the entry is still
                    // written to whatever file is open.
                    if (projectPath != null)
                    {
                        // It's a project-start event, so we open the rolling log file for the project.
                        string logFileName = ConfigurationManager.AppSettings["ProjectLogFileName"];
                        // Path.Combine throws ArgumentNullException if the ProjectLogFileName app
                        // setting is missing.
                        FileInfo logFile = new FileInfo(Path.Combine(projectPath, logFileName));

                        lock (traceLock)
                        {
                            // The lock is reentrant, so CloseLog can take it again here; it writes
                            // a closing entry to the previous project's file before that file is
                            // replaced.
                            CloseLog();

                            // Unset attributes fall back to these defaults. A non-numeric
                            // rollSizeKB or maxArchivedFiles throws FormatException, and enum
                            // values are parsed ignoring case.
                            int rollSizeKB = 0;
                            if (this.Attributes.ContainsKey("rollSizeKB"))
                                rollSizeKB = int.Parse(this.Attributes["rollSizeKB"]);
                            string timeStampPattern = null;
                            if (this.Attributes.ContainsKey("timeStampPattern"))
                                timeStampPattern = this.Attributes["timeStampPattern"];

                            var existsBehavior = RollFileExistsBehavior.Increment;
                            if (this.Attributes.ContainsKey("rollFileExistsBehavior"))
                                existsBehavior = (RollFileExistsBehavior)Enum.Parse(typeof(RollFileExistsBehavior), this.Attributes["rollFileExistsBehavior"], true);
                            RollInterval interval = RollInterval.None;
                            if (this.Attributes.ContainsKey("rollInterval"))
                                interval = (RollInterval)Enum.Parse(typeof(RollInterval), this.Attributes["rollInterval"], true);

                            string header = "";
                            if (this.Attributes.ContainsKey("header"))
                                header = this.Attributes["header"];
                            string footer = "";
                            if (this.Attributes.ContainsKey("footer"))
                                footer = this.Attributes["footer"];

                            int maxArchivedFiles = 1;
                            if (this.Attributes.ContainsKey("maxArchivedFiles"))
                                maxArchivedFiles = int.Parse(this.Attributes["maxArchivedFiles"]);

                            trace = new RollingFlatFileTraceListener(logFile.FullName, header, footer, this.Formatter, rollSizeKB, timeStampPattern, existsBehavior, interval);
                            // Starting at 0 makes the first write to the new file run the purger.
                            traceCounter = 0;

                            purger = new RollingFlatFilePurger(logFile.DirectoryName, logFile.Name, maxArchivedFiles);
                        }
                    }
                    
                    // The Start entry itself becomes the first line of the new file.
                    this.TraceDataInternal(eventCache, source, eventType, id, data, false);
                }
                else if (logEntry.Severity == TraceEventType.Stop && logEntry.Categories.Contains(EventCategory))
                {
                    // The Stop entry is not written; CloseLog writes its own closing entry
                    // instead.
                    this.CloseLog();
                }
                else
                {
                    this.TraceDataInternal(eventCache, source, eventType, id, data, false);
                }
            }
        }

        private void TraceDataInternal(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data, bool forcePurge)
        {
            lock (traceLock)
            {
                if (trace != null)
                {
                    trace.TraceData(eventCache, source, eventType, id, data);
                    // RollingFlatFileTraceListener seems to want to write to the file on its own time,
                    // but it may be less buggy if we just force it to flush, and to only append one
                    // entry per file-open instead of waiting for a periodic roll.
                    trace.Flush();
                    // Example: after a file opens, write 1 purges and leaves the counter at 1.
                    // Write 128 raises it to 128, which resets it to 0, so write 129 purges again.
                    if (traceCounter == 0 || forcePurge)
                    {
                        traceCounter = 0;
                        if (purger != null)
                            purger.Purge();
                    }
                    traceCounter++;
                    if (traceCounter >= 128)
                        traceCounter = 0;
                }
            }
        }

        private void CloseLog()
        {
            lock (traceLock)
            {
                if (trace != null)
                {
                    LogEntry log = new LogEntry() { Message = "Closing Project Log.", Severity = TraceEventType.Stop };
                    // Passing true for forcePurge runs the purger once more before the file is
                    // disposed.
                    log.Categories.Add(EventCategory);
                    // Expect to (as always) pass null for eventCache. It must not be too useful.
                    this.TraceDataInternal(null, null, log.Severity, 0, log, true);

                    trace.Flush();
                    trace.Close();
                    trace.Dispose();
                    // Until the next Start event, later entries reach no file.
                    trace = null;
                }

                if (purger != null)
                {
                    purger = null;
                }
            }
        }

        /// <summary>
        /// Builds the Start entry that TraceData recognizes. It reaches this listener only if the
        /// logging configuration routes the ProjectEvents category here.
        /// </summary>
        public static void ReportProjectStart(string projectPath)
        {
            Dictionary<string, object> props = new Dictionary<string, object>(1);
            props[ProjectPathKey] = projectPath;
            LogEntry log = new LogEntry() { Severity = TraceEventType.Start, ExtendedProperties = props, Categories = { EventCategory } };
            Logger.Write(log);
        }

        public static void ReportProjectStop()
        {
            // It carries no path; any Stop entry in this category closes the shared file.
            LogEntry log = new LogEntry() { Severity = TraceEventType.Stop, Categories = { EventCategory } };
            Logger.Write(log);
        }
    }
}
