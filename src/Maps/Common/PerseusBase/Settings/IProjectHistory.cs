using System.Collections.ObjectModel;

namespace Maps.Common.PerseusBase.Settings
{
    public interface IProjectHistory
    {
        /// <summary>The folders of the projects opened, the latest first.</summary>
        ObservableCollection<string> Projects { get; }
    }
}
