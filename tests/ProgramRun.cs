using System;
using System.Diagnostics;
using System.IO;

namespace Maps.Tests
{
    /// <summary>
    /// The built program copied into a folder of its own and run under Mono with a home of its own,
    /// as the README starts it; Enter is pressed as soon as it asks.
    /// </summary>
    public class ProgramRun
    {
        public const string OfflinePluginGuid = "6f1d2c3e-8a47-4b5e-9c1a-0d3e5f7a9b21";
        public const string TemManager = "Rendario.Applications.Perseus.Plugin.TEM.Manager.dll";

        public ProgramRun()
        {
            Folder = TestServices.NewFolder();
            Home = TestServices.NewFolder();
            foreach (var file in new[] { "Maps.exe", "Maps.exe.config", "Microsoft.Practices.EnterpriseLibrary.Logging.dll", "UsageAnalytics.dll", "Maps.Offline.Plugin.dll" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(Folder, file));
            }
        }

        public string Folder { get; }

        public string Home { get; }

        public string AppData => Path.Combine(Home, ".config", "Brimerel Scientific Maps");

        public int ExitCode { get; private set; }

        /// <summary>Copies the microscope stand-in beside the program and names it in a plug-in XML file.</summary>
        public void InstallTemStandIn()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, TemManager), Path.Combine(Folder, TemManager));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, TemManager + ".config"), Path.Combine(Folder, TemManager + ".config"));
            TestServices.WritePluginXml(Path.Combine(AppData, "MapsPlugins"), "tem.xml", ".", TemManager, "1.0");
        }

        /// <summary>Runs the program to its end and returns its log.</summary>
        public string Run(params string[] args)
        {
            var start = new ProcessStartInfo("mono", "Maps.exe " + string.Join(" ", args))
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["HOME"] = Home;
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Home, ".config");
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                process.StandardInput.WriteLine();
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                ExitCode = process.ExitCode;
            }

            return File.ReadAllText(Path.Combine(AppData, "Logs", "Maps.log"));
        }
    }
}
