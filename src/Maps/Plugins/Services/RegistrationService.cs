using Rendario.Applications.Perseus.Interfaces;

namespace Maps.Plugins.Services
{
    public class RegistrationService
    {
        public RegistrationService(IProcessingJobDirector processingJobDirector)
        {
        }
    }
}
