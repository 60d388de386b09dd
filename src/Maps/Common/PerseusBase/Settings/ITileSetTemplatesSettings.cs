/*
 * Exposes two get-only string lists that UserSettings creates empty, so callers edit them in
 * place.
 */
using System.Collections.ObjectModel;

namespace Maps.Common.PerseusBase.Settings
{
    public interface ITileSetTemplatesSettings
    {
        ObservableCollection<string> TemplatesHistory { get; }

        ObservableCollection<string> ImportedTemplatesByVersion { get; }
    }
}
