/*
 * Holds, unchanged for its lifetime, whether this run is an automation run, as given to the
 * constructor.
 */
namespace Maps.Plugins.Services.Services.AutomationStateService
{
    public class AutomationStateService : IAutomationStateService
    {
        public AutomationStateService(bool isThisAnAutomationRun)
        {
            IsThisAnAutomationRun = isThisAnAutomationRun;
        }

        public bool IsThisAnAutomationRun { get; }
    }
}
