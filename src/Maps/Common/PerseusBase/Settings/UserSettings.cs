using System.Collections.ObjectModel;

namespace Maps.Common.PerseusBase.Settings
{
    /// <summary>
    /// The user settings file's content; each settings interface is a view of it.
    /// </summary>
    public class UserSettings : IStitchingSettings, IProjectHistory, ITileSetTemplatesSettings, IProcessingServiceSettings, IUsageSettings
    {
        public ObservableCollection<string> Projects { get; } = new ObservableCollection<string>();

        public ObservableCollection<string> TemplatesHistory { get; } = new ObservableCollection<string>();

        public ObservableCollection<string> ImportedTemplatesByVersion { get; } = new ObservableCollection<string>();

        public bool TrackUsage { get; set; } = true;
    }
}
