/*
 * Stitch manager contract: it is initialized, then told when the current project changes and just
 * before it is saved.
 */
using Rendario.Applications.Perseus.Project;

namespace Rendario.Applications.Perseus.Interfaces
{
    public interface IStitchManager
    {
        void Initialize();

        void CurrentProjectChanged(PerseusProject previousProject, PerseusProject currentProject);

        void CurrentProjectWillBeSaved(PerseusProject project);
    }
}
