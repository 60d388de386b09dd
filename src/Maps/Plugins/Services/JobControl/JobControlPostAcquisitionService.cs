// Stand-in for work of the stage, holders, tile sets and acquisition jobs; it is not part of this build (see the top README.md).
namespace Maps.Plugins.Services.JobControl
{
    public class JobControlPostAcquisitionService
    {
    }
}
