/*
 * Checks that the logging service drops certain entries, and that the project log opens on a start
 * entry and closes on a stop entry or on the next start. It also checks that the project-level
 * listener rolls its file by size and keeps a limited number of archives. Each test tags its
 * entries with a fresh marker or a fresh folder, because all tests write to one shared program log
 * that builds up while the process runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Maps.Common.Services;
using Maps.Common.Services.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Rendario.Applications.Perseus.App;
using Xunit;

namespace Maps.Tests
{
    public class LoggingTests
    {
        /// <summary>
        /// This is the single logging service that TestServices registers in its static
        /// constructor, so every test in the process shares it.
        /// </summary>
        private static ILoggingService Logging => TestServices.Get<ILoggingService>();

        [Fact]
        public void TheFilter_DropsNullExpressionWarningsAndStartupEntriesFromSal_AndKeepsTheRest()
        {
            // A fresh GUID string picks this test's lines out of the shared log. It is 36
            // characters long, so any line that contains it is longer than the 24 characters cut
            // off below.
            string marker = Guid.NewGuid().ToString();
            // The two entries differ only in their "originator" property, so only that property
            // can explain why one of them is dropped.
            var fromSal = new LogEntry { Message = "Sal " + marker, Categories = { "Startup", "General" } };
            fromSal.ExtendedProperties["originator"] = "Sal";
            var fromMaps = new LogEntry { Message = "Maps " + marker, Categories = { "Startup", "General" } };
            fromMaps.ExtendedProperties["originator"] = "Maps";

            // The warning is expected to be filtered out while the error with the same text is
            // kept, as the expected lines below show.
            Logging.LogWarning("Expression evaluated to null " + marker, Originator.Maps, null);
            Logging.LogError("Expression evaluated to null " + marker, Originator.Maps, null);
            Logger.Write(fromSal);
            Logger.Write(fromMaps);

            // Substring(24) removes a fixed-width prefix from each line, so only the severity and
            // the message are compared.
            var lines = TestServices.Log.Split('\n').Where(line => line.Contains(marker)).Select(line => line.Substring(24).Trim());
            // The expected order follows the order of writing: the kept error first, then the
            // entry from Maps. The null-expression warning and the startup entry from "Sal" must
            // be missing.
            Assert.Equal(new[] { "Error: Expression evaluated to null " + marker, "Information: Maps " + marker }, lines);
        }

        [Fact]
        public void TheProjectLog_OpensOnStart_ClosesOnTheNextStartOrStop_AndTakesNoEntryWhenClosed()
        {
            string first = TestServices.NewFolder(), second = TestServices.NewFolder();

            Logging.SetProjectLog(first);
            Logging.LogInfo("one", Originator.Maps);
            // Opening a second project log must close the first, so the first file ends with the
            // Stop line before "two" is written.
            Logging.SetProjectLog(second);
            // A Database-targeted entry logged through the adapter service must still reach the
            // project log that is open.
            TestServices.Get<IAdapterLoggingService>().LogInfo("two", Originator.Maps, LogTarget.Database);
            // Once the log is disabled, "three" must appear in neither file.
            Logging.DisableProjectLog();
            Logging.LogInfo("three", Originator.Maps);

            // Joins each line, minus its 24-character prefix, with "|", so that one comparison
            // checks the whole file and its order.
            string Entries(string folder) => string.Join("|", File.ReadAllLines(Path.Combine(folder, "ProjectLog.txt")).Select(line => line.Substring(24)));
            Assert.Equal("Start: |Information: one|Stop: Closing Project Log.", Entries(first));
            Assert.Equal("Start: |Information: two|Stop: Closing Project Log.", Entries(second));
            // A listener that has never received a start entry has no file, and is expected to
            // throw instead of writing.
            Assert.Throws<InvalidOperationException>(() => new ProjectLevelTraceListener().WriteLine("four"));
        }

        [Fact]
        public void TheProjectLog_RollsBySize_AndKeepsTheConfiguredNumberOfArchives()
        {
            string folder = TestServices.NewFolder();
            // An unrelated file in the same folder must survive the removal of old archives.
            File.WriteAllText(Path.Combine(folder, "Other.txt"), string.Empty);
            var listener = new ProjectLevelTraceListener();
            // Rolls at 1 KB, stamps archives with the year, and keeps at most two archives.
            listener.Attributes["rollSizeKB"] = "1";
            listener.Attributes["timeStampPattern"] = "yyyy";
            listener.Attributes["maxArchivedFiles"] = "2";
            var start = new LogEntry { Severity = TraceEventType.Start, Categories = { ProjectLevelTraceListener.EventCategory } };
            // The start entry carries the project folder, which decides where ProjectLog.txt is
            // created.
            start.ExtendedProperties[ProjectLevelTraceListener.ProjectPathKey] = folder;

            listener.TraceData(null, null, TraceEventType.Start, 0, start);
            // 20 messages of 300 characters each are about 6000 characters, well past 1 KB, so the
            // file rolls several times. Only the two newest archives, numbered 4 and 5, are
            // expected to remain.
            for (int i = 0; i < 20; i++)
            {
                listener.TraceData(null, null, TraceEventType.Information, 0, new LogEntry { Message = new string('x', 300) });
            }

            listener.TraceData(null, null, TraceEventType.Stop, 0, new LogEntry { Severity = TraceEventType.Stop, Categories = { ProjectLevelTraceListener.EventCategory } });

            string year = DateTime.Now.ToString("yyyy");
            var files = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(name => name);
            Assert.Equal(new[] { "Other.txt", $"ProjectLog.{year}.4.txt", $"ProjectLog.{year}.5.txt", "ProjectLog.txt" }, files);
            // The newest archive must have reached the 1024-byte roll size, showing that a roll
            // happens only once the file is at least that large.
            Assert.True(new FileInfo(Path.Combine(folder, $"ProjectLog.{year}.5.txt")).Length >= 1024);
        }
    }
}
