namespace Maps.Licensing.Interfaces
{
    /// <summary>
    /// A licence option. No licence can be activated in this build, so none ever is.
    /// </summary>
    public class License
    {
        public bool IsActivated => false;
    }
}
