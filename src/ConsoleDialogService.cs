using System;
using Maps.Plugins.Interfaces.Services.DialogService;

namespace Rendario.Applications.Perseus.App
{
    /// <summary>
    /// Shows messages to the user of the console.
    /// </summary>
    public class ConsoleDialogService : IDialogService
    {
        public void ShowUnexpectedError(string message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public void ShowMessage(string title, string message)
        {
            Console.WriteLine(title + ": " + message);
        }
    }
}
