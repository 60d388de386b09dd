/*
 * Builds a zipped diagnostic report: GenerateBugReport creates a timestamped folder under the
 * application data path and writes a BugReport.txt header with the user's text. It then appends
 * sections for the application and microscope plugin, the system, the user, the current stack
 * trace and copied extra files, zips the folder, deletes it and opens the parent folder. Every
 * section goes through AddInformation, which appends to the path in bugReportFullPath and, if that
 * write fails, moves the path into the configured log folder. perseusApplication is stored first
 * because the section methods read it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using Rendario.Applications.Perseus.Plugin.Interfaces;
using RENDARIO.Applications.Common.Utils;
using Ionic.Zip;
using Rendario.Applications.Perseus.Interfaces;

namespace Rendario.Applications.Perseus.App
{
    public class BugReport
    {
        /// <summary>
        /// Fixed folder for the install and licensing logs and the compatibility file; if it does
        /// not exist, GetFiles throws and the main try of ManageAdditionalFiles ends there.
        /// </summary>
        private const string InstallLogFolder = @"C:\Program Files\RENDARIO\Log\Installs";
        private const string CompatibilityFileName = "RENDARIO Maps Compatibility.xml";
        
        /// <summary>
        /// Set by GenerateBugReport for the section methods; may be null, which they check before
        /// reading project or microscope data.
        /// </summary>
        private IPerseusApplication perseusApplication;
        /// <summary>
        /// Target of every AddInformation write; set once the report folder exists and replaced by
        /// a log-folder path if a write fails.
        /// </summary>
        private string bugReportFullPath;

        public void GenerateBugReport(IPerseusApplication perseus, string description, string name, string email)
        {
            this.perseusApplication = perseus;

            try
            {
                string folderName = ConfigurationManager.AppSettings["BugReportFolderName"];

                string bugReportsFullDir = Path.Combine(Configuration.ConfigurationManager.AppDataPath, folderName);

                // Names have second resolution, so two reports started in the same second share a
                // name; the collision handling below resolves that.
                var dateTimeString = string.Format("{0:yyyyMMdd-HHmmss}", DateTime.Now);


                if (!Directory.Exists(bugReportsFullDir))
                {
                    Directory.CreateDirectory(bugReportsFullDir);
                }

                string currentBugReportName = string.Format("Maps_{0}", dateTimeString);

                string currentBugReportsFullDir = Path.Combine(bugReportsFullDir, currentBugReportName);

                // Both the folder and the zip are checked because a finished report leaves only
                // the zip behind, its folder having been deleted.
                if (Directory.Exists(currentBugReportsFullDir) || File.Exists(currentBugReportsFullDir + ".zip"))
                {
                    // count rises until neither a "Name (count)" folder nor zip exists; if (0) and
                    // (1) are both taken, count ends at 2.
                    int count = 0;
                    string otherBugReportName = string.Format("{0} ({1})", currentBugReportName, count);

                    while (Directory.Exists(Path.Combine(bugReportsFullDir, otherBugReportName)) || File.Exists(Path.Combine(bugReportsFullDir, otherBugReportName + ".zip")))
                    {
                        count++;
                        otherBugReportName = string.Format("{0} ({1})", currentBugReportName, count);
                    }

                    // An existing folder or zip with the same second-resolution name is renamed to
                    // the first free "Name (n)" slot, counting from 0, so the new report starts
                    // empty and does not overwrite it. For example "Maps_20240101-101500 (0)", then "(1)".
                    if (Directory.Exists(currentBugReportsFullDir))
                    {
                        Directory.Move(currentBugReportsFullDir, Path.Combine(bugReportsFullDir, otherBugReportName));
                    }

                    if (File.Exists(currentBugReportsFullDir + ".zip"))
                    {
                        File.Move(currentBugReportsFullDir + ".zip", Path.Combine(bugReportsFullDir, otherBugReportName + ".zip"));
                    }
                }

                // Created only after any same-named older report was moved aside, so the new
                // folder starts empty.
                Directory.CreateDirectory(currentBugReportsFullDir);

                string bugReportFileName = "BugReport.txt";

                // Every later AddInformation call appends to this file, which the first write
                // creates.
                bugReportFullPath = Path.Combine(currentBugReportsFullDir, bugReportFileName);

                //Header
                StringBuilder stringBuilder = new StringBuilder();

                // A fresh Guid identifies the report inside the text; it is not part of the folder
                // or zip name.
                stringBuilder.AppendLine(string.Format("Bug id: {0}", Guid.NewGuid()));
                stringBuilder.AppendLine(string.Format("Created by: {0}", name));
                stringBuilder.AppendLine(string.Format("Email address: {0}", email));
                stringBuilder.AppendLine();
                stringBuilder.AppendLine(string.Format("Description: {0}", description));

                // Sections land in BugReport.txt in call order: header, application, system, user,
                // stack trace, then the list of extra files.
                AddInformation(stringBuilder.ToString());

                GetMapsInformation();
                GetSystemInformation();
                GetUserInformation();


                StringBuilder stackTraceStringBuilder = new StringBuilder();

                stackTraceStringBuilder.AppendLine("StackTrace:");
                // Environment.StackTrace is the stack of this call at report time, not the stack
                // of any earlier exception.
                stackTraceStringBuilder.AppendLine(Environment.StackTrace);

                AddInformation(stackTraceStringBuilder.ToString());

                // Runs last among the sections because it copies files into the folder that is
                // zipped next.
                ManageAdditionalFiles(currentBugReportsFullDir);


                using (ZipFile zipFile = new ZipFile())
                {
                    // The folder's contents, BugReport.txt and every copied file, go into one zip
                    // saved beside the folder as Name.zip.
                    zipFile.AddDirectory(currentBugReportsFullDir);
                    zipFile.Save(currentBugReportsFullDir + ".zip");
                    
                }
                // Deleted recursively only after the zip is saved; if zipping throws, this line is
                // skipped and the folder remains.
                Directory.Delete(currentBugReportsFullDir, true);

                //Open the BugReport Folder
                Process.Start(Path.GetDirectoryName(currentBugReportsFullDir));

            }
            catch(Exception e)
            {
                // Any exception above ends the report at that step; only its message is appended,
                // and later steps such as zipping and opening the folder do not run.
                AddInformation(e.Message);   
            }
        }
        
        /// <summary>
        /// Opens, appends and closes the file on each call, so every section written so far is on
        /// disk even if a later step fails.
        /// </summary>
        private void AddInformation(string information)
        {
            try
            {
                using (StreamWriter w = File.AppendText(bugReportFullPath))
                {
                    w.WriteLine(information);
                }
            }
            catch (Exception e)
            {
                // The fallback keeps the file name but moves it into the LogDir folder; since the
                // field is overwritten, later sections also go to that file, and this write is
                // prefixed with a time stamp and the error message.
                string currentDirectory = ConfigurationManager.AppSettings["LogDir"];
                bugReportFullPath = Path.Combine(currentDirectory, Path.GetFileName(bugReportFullPath));

                using (StreamWriter w = File.AppendText(bugReportFullPath))
                {
                    w.WriteLine(string.Format("{0:yyyyMMddHHmmss} {1}", DateTime.Now, e.Message));
                    w.WriteLine(information);
                }
            }
        }

        /// <summary>
        /// Copies screenshots, logs, project files, the event log and the compatibility file into
        /// the report folder and lists them. The first failing copy other than the event log's stops
        /// the remaining steps, but the list collected so far is still written in finally.
        /// </summary>
        private void ManageAdditionalFiles(string currentBugReportsFullDir)
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendLine("Additional files:");
            
            try
            {
                // Screenshots of all screens are saved straight into the report folder; the helper
                // returns their paths and only the file names are listed.
                IEnumerable<string> screenShotCollection = ScreenShotHelper.SaveAndTakeAllScreensScreenShot(currentBugReportsFullDir, "");
                foreach (string screenShotName in screenShotCollection)
                {
                    stringBuilder.AppendLine(string.Format("\tScreenshot file: {0}", Path.GetFileName(screenShotName)));
                }
                
                string globalLogFolder = ConfigurationManager.AppSettings["LogDir"];
                DirectoryInfo globalCurrentLogFolder = new DirectoryInfo(globalLogFolder);

                // LogPattern is a file search pattern from settings; each matching log in LogDir
                // is copied under its own name.
                foreach (var logFile in globalCurrentLogFolder.GetFiles(ConfigurationManager.AppSettings["LogPattern"]))
                {
                    File.Copy(logFile.FullName, Path.Combine(currentBugReportsFullDir, logFile.Name));
                    stringBuilder.AppendLine(string.Format("\tInfra-Log file: {0}", logFile.Name));
                }

                // Project files are copied only with an application and an open project; each name
                // is listed before its copy, so a failing copy still shows which file was
                // attempted.
                if (perseusApplication != null && perseusApplication.ProjectManager.CurrentProject != null)
                {
                    //The project log
                    var projectLogFileName = ConfigurationManager.AppSettings["ProjectLogFileName"];
                    stringBuilder.AppendLine(string.Format("\tProject-Log file: {0}", projectLogFileName));
                    var projectLogFileFullDir = Path.Combine(perseusApplication.ProjectManager.CurrentProject.FileSystemLocation, projectLogFileName);
                    File.Copy(projectLogFileFullDir, Path.Combine(currentBugReportsFullDir, projectLogFileName));
                    
                    //The project report
                    string projectDataFileName = perseusApplication.ConfigurationManager.GetSettings<IProjectSettings>().ProjectDataFilename;
                    stringBuilder.AppendLine(string.Format("\tProject file: {0}", projectDataFileName));
                    string projectFullFileName = Path.Combine(perseusApplication.ProjectManager.CurrentProject.FileSystemLocation, projectDataFileName);
                    File.Copy(projectFullFileName, Path.Combine(currentBugReportsFullDir, projectDataFileName));
                }

                //Event viewer Log
                string applicationLogFile = "Application.evtx";

                stringBuilder.AppendLine(string.Format("\tApplication Event Log file: {0}", applicationLogFile));

                string applicationLogFileName = Path.Combine(@"C:\Windows\System32\winevt\Logs", applicationLogFile);

                // Copying the system event log may need elevated rights, and fails while the event
                // log service holds it open; the failure is listed and the install logs and the
                // compatibility file are still collected.
                try
                {
                    File.Copy(applicationLogFileName, Path.Combine(currentBugReportsFullDir, applicationLogFile));
                }
                catch (Exception e)
                {
                    stringBuilder.AppendLine(string.Format("{0:yyyyMMddHHmmss} {1}", DateTime.Now, e.Message));
                }
                
                //Catching Maps Install Log
                DirectoryInfo globalMapsLogFolder = new DirectoryInfo(InstallLogFolder);

                // Only .log files whose names contain Maps or Licensing are taken, each listed
                // under its own label.
                foreach (var logFile in globalMapsLogFolder.GetFiles("*Maps*.log"))
                {
                    File.Copy(logFile.FullName, Path.Combine(currentBugReportsFullDir, logFile.Name));
                    stringBuilder.AppendLine(string.Format("\tInstall-Log file: {0}", logFile.Name));
                }

                foreach (var logFile in globalMapsLogFolder.GetFiles("*Licensing*.log"))
                {
                    File.Copy(logFile.FullName, Path.Combine(currentBugReportsFullDir, logFile.Name));
                    stringBuilder.AppendLine(string.Format("\tLicensing-Log file: {0}", logFile.Name));
                }

                string compatibilityFilePath = Path.Combine(InstallLogFolder, CompatibilityFileName);

                // A missing compatibility file is listed as not found instead of throwing, unlike
                // the log copies above.
                if (File.Exists(compatibilityFilePath))
                {
                    File.Copy(compatibilityFilePath, Path.Combine(currentBugReportsFullDir, CompatibilityFileName));

                    stringBuilder.AppendLine(string.Format("\tCompatibility file: {0}", CompatibilityFileName));
                }
                else
                {
                    stringBuilder.AppendLine(string.Format("\tCompatibility file: File not found"));
                }

            }
            catch (Exception e)
            {
                // Entries listed before the failure are kept, followed by a yyyyMMddHHmmss time
                // stamp and the message.
                stringBuilder.AppendLine(string.Format("{0:yyyyMMddHHmmss} {1}", DateTime.Now, e.Message));
            }
            finally
            {
                AddInformation(stringBuilder.ToString());
            }
        }

        private void GetMapsInformation()
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendLine("Maps information:");

            // Version of the assembly that contains BugReport, with the bitness of the running
            // process, which can differ from the OS bitness in the system section.
            var mapsVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            stringBuilder.AppendLine(string.Format("\tMaps {0} {1}", mapsVersion, Environment.Is64BitProcess ? "x64" : "x86"));

            // Microscope lines appear only with an active microscope manager, and the plugin lines
            // also need the plugin container to find a plugin for its Guid; with no try here, an
            // exception goes to GenerateBugReport's catch.
            if (perseusApplication != null && perseusApplication.ActiveMicroscopeManager != null)
            {
                IPluginFactory microscopeManagerPlugin = perseusApplication.PluginContainer.GetPlugin(perseusApplication.ActiveMicroscopeManager.PluginGuid);

                if (microscopeManagerPlugin != null)
                {
                    stringBuilder.AppendLine(string.Format("\tPlugin Name: {0}", microscopeManagerPlugin.Name));
                    stringBuilder.AppendLine(string.Format("\tPlugin Version: {0}", microscopeManagerPlugin.Version));
                    stringBuilder.AppendLine(string.Format("\tPlugin Id: {0}", microscopeManagerPlugin.PluginGuid));
                }

                stringBuilder.AppendLine(string.Format("\tIsConnected: {0}", perseusApplication.ActiveMicroscopeManager.IsConnected));
                stringBuilder.AppendLine(string.Format("\tModel: {0}", perseusApplication.ActiveMicroscopeManager.MicroscopeModel));
                stringBuilder.AppendLine(string.Format("\tVersion: {0}", perseusApplication.ActiveMicroscopeManager.MicroscopeVersion));
            }

            AddInformation(stringBuilder.ToString());
        }

        private void GetUserInformation()
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendLine("User information:");

            try
            {
                // Administrator is checked against the current Windows token, so a process that is
                // not elevated can report No for an administrator account.
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(identity);

                stringBuilder.AppendLine(string.Format("\tUserName: {0}", Environment.UserName));
                stringBuilder.AppendLine(string.Format("\tDomain: {0}", Environment.UserDomainName));
                stringBuilder.AppendLine(string.Format("\tAdministrator: {0}", principal.IsInRole(WindowsBuiltInRole.Administrator) ? "Yes" : "No"));
            }
            catch (Exception e)
            {
                stringBuilder.AppendLine(string.Format("{0:yyyyMMddHHmmss} {1}", DateTime.Now, e.Message));
            }
            finally
            {
                AddInformation(stringBuilder.ToString());
            }
        }

        /// <summary>
        /// Has no try block: an exception from SystemInfo or the process queries reaches
        /// GenerateBugReport's catch, which then skips the user section, stack trace, files and
        /// zip.
        /// </summary>
        private void GetSystemInformation()
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendLine("System information:");

            stringBuilder.AppendLine(string.Format("\tSystem: {0}", Environment.MachineName));

            stringBuilder.AppendLine(string.Format("\tOS: {0} {1}", SystemInfo.GetOSFriendlyName(), Environment.Is64BitOperatingSystem ? "x64" : "x86"));

            stringBuilder.AppendLine(string.Format("\tLogical Processors: {0}", Environment.ProcessorCount));

            stringBuilder.AppendLine(string.Format("\tPhysical Memory: {0}", SystemInfo.GetPhysicalMemoryFormatted()));

            stringBuilder.AppendLine(string.Format("\tPage File Size: {0}", SystemInfo.GetPagingFileSizeFormatted()));

            stringBuilder.AppendLine();

            Process currentProcess = Process.GetCurrentProcess();

            // Memory values are raw byte counts from Process, unlike the formatted totals above.
            stringBuilder.AppendLine(string.Format("\tPhysical memory usage: {0}", currentProcess.WorkingSet64));
            stringBuilder.AppendLine(string.Format("\tVirtualMemorySize64: {0}", currentProcess.VirtualMemorySize64));
            stringBuilder.AppendLine(string.Format("\tPrivateMemorySize64: {0}", currentProcess.PrivateMemorySize64));
            stringBuilder.AppendLine(string.Format("\tPeak physical memory usage of the process: {0}", currentProcess.PeakWorkingSet64));
            stringBuilder.AppendLine(string.Format("\tPeak virtual memory usage of the process: {0}", currentProcess.PeakVirtualMemorySize64));

            stringBuilder.AppendLine();

            // Processor times are TimeSpan values printed in their default format.
            stringBuilder.AppendLine(string.Format("\tBase priority: {0}", currentProcess.BasePriority));
            stringBuilder.AppendLine(string.Format("\tPriority class: {0}", currentProcess.PriorityClass));
            stringBuilder.AppendLine(string.Format("\tUser processor time: {0}", currentProcess.UserProcessorTime));
            stringBuilder.AppendLine(string.Format("\tPrivileged processor time: {0}", currentProcess.PrivilegedProcessorTime));
            stringBuilder.AppendLine(string.Format("\tTotal processor time: {0}", currentProcess.TotalProcessorTime));

            AddInformation(stringBuilder.ToString());            
        }
    }
}
