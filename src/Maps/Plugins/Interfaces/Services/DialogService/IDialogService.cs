/*
 * Dialogs for an unexpected error and for a message with a title.
 */
namespace Maps.Plugins.Interfaces.Services.DialogService
{
    public interface IDialogService
    {
        void ShowUnexpectedError(string message);

        void ShowMessage(string title, string message);
    }
}
