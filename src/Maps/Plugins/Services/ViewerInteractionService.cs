using Maps.Plugins.Interfaces.Services.DialogService;

namespace Maps.Plugins.Services
{
    public class ViewerInteractionService
    {
        public ViewerInteractionService(IDialogService dialogService)
        {
        }
    }
}
