// Stand-in for the Enterprise Library logging block (see README.md in this folder).
namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

    /// <summary>
    /// Writes each entry between a header and a footer to a file, and first rolls the file when it
    /// has reached the roll size or the roll interval has passed: the file is moved to an archive
    /// named after it with the time stamp and, with Increment, the next free sequence number.
    /// </summary>
    public class RollingFlatFileTraceListener : CustomTraceListener
    {
        private readonly string fileName;
        private readonly string header;
        private readonly string footer;
        private readonly long rollSizeInBytes;
        private readonly string timeStampPattern;
        private readonly RollFileExistsBehavior rollFileExistsBehavior;
        private readonly RollInterval rollInterval;
        private StreamWriter writer;
        private DateTime? nextRollDateTime;

        public RollingFlatFileTraceListener(string fileName, string header, string footer, ILogFormatter formatter, int rollSizeKB, string timeStampPattern, RollFileExistsBehavior rollFileExistsBehavior, RollInterval rollInterval)
        {
            this.fileName = fileName;
            this.header = header;
            this.footer = footer;
            this.Formatter = formatter;
            this.rollSizeInBytes = rollSizeKB * 1024L;
            this.timeStampPattern = timeStampPattern;
            this.rollFileExistsBehavior = rollFileExistsBehavior;
            this.rollInterval = rollInterval;
        }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            var logEntry = data as LogEntry;
            // The Enterprise Library listener first checks the listener's Filter and, with no
            // formatter or with data that is not a LogEntry, writes through
            // TraceListener.TraceData, which puts the source, event type and id before the data.
            // This stub ignores the Filter, source, event type and id, and writes only
            // data?.ToString().
            string text = logEntry != null && Formatter != null ? Formatter.Format(logEntry) : data?.ToString();
            RollIfDue();
            foreach (string line in new[] { header, text, footer }.Where(line => !string.IsNullOrEmpty(line)))
            {
                writer.WriteLine(line);
            }
        }

        /// <summary>Writes without rolling.</summary>
        public override void Write(string message)
        {
            Open();
            writer.Write(message);
        }

        public override void WriteLine(string message)
        {
            Write(message + Environment.NewLine);
        }

        public override void Flush()
        {
            writer?.Flush();
        }

        public override void Close()
        {
            writer?.Dispose();
            writer = null;
        }

        protected override void Dispose(bool disposing)
        {
            Close();
            base.Dispose(disposing);
        }

        private void RollIfDue()
        {
            Open();
            if ((rollSizeInBytes > 0 && writer.BaseStream.Length >= rollSizeInBytes) || DateTime.Now >= nextRollDateTime)
            {
                Close();
                Archive();
                Open();
            }
        }

        /// <summary>Opens the file unless it is open; the roll interval counts from the file's creation.</summary>
        private void Open()
        {
            if (writer != null)
            {
                return;
            }

            var file = new FileInfo(fileName);
            nextRollDateTime = NextRollDateTime(file.Exists ? file.CreationTime : DateTime.Now);
            Directory.CreateDirectory(file.DirectoryName);
            writer = new StreamWriter(new FileStream(fileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete)) { AutoFlush = true };
        }

        private void Archive()
        {
            string directory = Path.GetDirectoryName(Path.GetFullPath(fileName));
            string stem = Path.GetFileNameWithoutExtension(fileName) + (string.IsNullOrEmpty(timeStampPattern) ? string.Empty : "." + DateTime.Now.ToString(timeStampPattern));
            string extension = Path.GetExtension(fileName);
            string archive = Path.Combine(directory, stem + extension);
            if (rollFileExistsBehavior == RollFileExistsBehavior.Increment)
            {
                int sequence = Directory.GetFiles(directory, stem + ".*" + extension)
                    .Select(path => Path.GetFileNameWithoutExtension(path).Substring(stem.Length).TrimStart('.'))
                    .Select(number => int.TryParse(number, out int value) ? value : 0)
                    .DefaultIfEmpty(0)
                    .Max() + 1;
                archive = Path.Combine(directory, stem + "." + sequence + extension);
            }
            else if (File.Exists(archive))
            {
                File.Delete(archive);
            }

            File.Move(fileName, archive);
        }

        private DateTime? NextRollDateTime(DateTime from)
        {
            switch (rollInterval)
            {
                case RollInterval.Minute: return from.AddMinutes(1);
                case RollInterval.Hour: return from.AddHours(1);
                case RollInterval.Day: return from.AddDays(1);
                case RollInterval.Week: return from.AddDays(7);
                case RollInterval.Month: return from.AddMonths(1);
                case RollInterval.Year: return from.AddYears(1);
                case RollInterval.Midnight: return from.Date.AddDays(1);
                default: return null;
            }
        }
    }
}
