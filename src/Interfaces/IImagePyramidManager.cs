/*
 * Image pyramid manager contract: it is initialized with the plug-in container, then told when the
 * current project changes and before it is saved.
 */
using Maps.Plugins.Interfaces;
using Rendario.Applications.Perseus.Project;

namespace Rendario.Applications.Perseus.Interfaces
{
    public interface IImagePyramidManager
    {
        void Initialize(IPluginContainer pluginContainer);

        void CurrentProjectChanged(PerseusProject previousProject, PerseusProject currentProject);

        void CurrentProjectWillBeSaved(PerseusProject project);
    }
}
