using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.Devices;

namespace Maps.Common.Utils
{
    /// <summary>
    /// Figures about the machine for the log, read without WMI.
    /// </summary>
    public static class SystemInfo
    {
        private const string MemInfoFile = "/proc/meminfo";

        public static string GetOSFriendlyName()
        {
            return RuntimeInformation.OSDescription;
        }

        public static string GetPhysicalMemoryFormatted()
        {
            return FormatBytes(new ComputerInfo().TotalPhysicalMemory);
        }

        /// <summary>
        /// The paging file of this system is its swap space, whose size the kernel reports in kB.
        /// </summary>
        public static string GetPagingFileSizeFormatted()
        {
            string swapTotal = File.ReadLines(MemInfoFile).First(line => line.StartsWith("SwapTotal:"));
            return FormatBytes(ulong.Parse(swapTotal.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]) * 1024);
        }

        private static string FormatBytes(ulong bytes)
        {
            return $"{bytes / (1024.0 * 1024 * 1024):0.0} GB";
        }
    }
}
