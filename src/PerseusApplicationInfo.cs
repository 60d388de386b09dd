namespace Rendario.Applications.Perseus.App
{
    using System;
    using System.Configuration;
    using Rendario.Applications.Perseus.Interfaces;
    using Maps.Plugins.Interfaces;

    /// <summary>
    /// Application Information
    /// </summary>
    public class PerseusApplicationInfo : IPerseusApplicationInfo
    {
        /// <summary>
        /// Cached on first read of Version; null until then.
        /// </summary>
        private Version version;
        private readonly Func<IMicroscopeManager> activeMicroscopeManager;

        /// <summary>
        /// Gets application Version
        /// </summary>
        public Version Version
        {
            get
            {
                // Lazy, unsynchronized cache: concurrent first reads may each call the helper, but
                // they get the same file version.
                if (this.version == null)
                {
                    this.version = PerseusApplicationVersionHelper.GetVersion();
                }

                return this.version;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the start as offline viewer.
        /// </summary>
        public bool IsOfflineViewer { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PerseusApplicationInfo"/> class.
        /// </summary>
        /// <param name="activeMicroscopeManager">Active Microscope manager</param>
        /// <param name="startAsOfflineViewer">TRUE if offline-viewer is launched from license-manger</param>
        public PerseusApplicationInfo(Func<IMicroscopeManager> activeMicroscopeManager, bool startAsOfflineViewer)
        {
            this.activeMicroscopeManager = activeMicroscopeManager;
            // A missing or empty setting counts as false; any other value must parse as a bool or
            // the constructor throws FormatException.
            string offlineViewer = ConfigurationManager.AppSettings["Licensing.OfflineViewer"];
            // Either the config setting or the launch flag turns on offline-viewer mode; neither
            // can turn it off once the other is set.
            IsOfflineViewer = (!string.IsNullOrEmpty(offlineViewer) && bool.Parse(offlineViewer)) || startAsOfflineViewer;
        }

        /// <summary>
        /// Gets current Microscope ex. "for Table Top Model.
        /// </summary>
        public string CurrentPlatform
        {
            get
            {
                // Offline-viewer mode wins over any connected microscope, so the manager delegate
                // is never invoked here.
                if (this.IsOfflineViewer)
                {
                    return "Offline Viewer";
                }
                else if (this.activeMicroscopeManager() == null)
                {
                    // An empty string, not null, means no active microscope manager.
                    return "";
                }
                else if (this.activeMicroscopeManager().IsConnected == false)
                {
                    // A disconnected microscope shows only the model name; a connected one gets
                    // the "for " prefix, e.g. "for Table Top Model".
                    return this.activeMicroscopeManager().MicroscopeModel;
                }
                else
                {
                    return "for " + this.activeMicroscopeManager().MicroscopeModel;
                }
            }
        }
    }
}
