using System;
using System.Linq;
using Maps.Common.PerseusBase;
using Maps.Common.Services;
using Maps.Plugins.Interfaces.Services;
using Rendario.Applications.Common.Services.PerformanceLoggingService;

namespace Rendario.Applications.Perseus.App
{
    /// <summary>
    /// Starts the application in a console, in place of its user interface: the arguments are the
    /// flags -offlineViewer and -uiAutomation, -defaultPluginsOnly (read by the application) and
    /// an optional project folder to open. Enter or the end of input quits.
    /// </summary>
    public static class Bootstrapper
    {
        public static void Main(string[] args)
        {
            MapsServices.Current = new ServiceContainer();
            // PerseusApplication needs these registered before it is created.
            MapsServices.Current.AddService(Maps.LoggingService.LoggingService.Instance);
            MapsServices.Current.AddService(new ConfigurationService(PerseusApplicationVersionHelper.GetVersion()));
            MapsServices.Current.AddService(new ConsoleDialogService());
            MapsServices.Current.AddService(new PerformanceLoggingService());

            var application = new PerseusApplication(HasFlag(args, "-offlineViewer"), HasFlag(args, "-uiAutomation"));
            application.Initialize();
            application.SetApplicationStarted();

            string projectFolder = args.FirstOrDefault(arg => !arg.StartsWith("-"));
            if (projectFolder != null)
            {
                try
                {
                    MapsServices.GetService<IProjectService>().OpenProject(projectFolder);
                }
                catch (Exception e)
                {
                    Log.Error("Cannot open the project in " + projectFolder, e);
                }
            }

            Console.WriteLine("Application ready. Press Enter to quit.");
            Console.ReadLine();
            application.Quit();
            application.Dispose();
        }

        private static bool HasFlag(string[] args, string flag)
        {
            return args.Any(arg => string.Equals(arg, flag, StringComparison.OrdinalIgnoreCase));
        }
    }
}
