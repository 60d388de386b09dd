namespace Rendario.Applications.Perseus.Project
{
    /// <summary>
    /// What a layer group holds: groups and tile layers.
    /// </summary>
    public abstract class Layer
    {
        public string DisplayName { get; set; }

        public LayerPermission Permissions { get; set; }
    }
}
