/*
 * Preview layer: a layer group that holds child layers the same way.
 */
namespace Rendario.Applications.Perseus.Project
{
    public class PreviewLayer : LayerGroup
    {
    }
}
