using System.IO;
using System.Linq;

namespace Maps.Common.Various
{
    /// <summary>
    /// Deletes the oldest archives of a rolling log file beyond the number kept. An archive is a
    /// file named after the log, with its stem, a dot, anything and its extension.
    /// </summary>
    public class RollingFlatFilePurger
    {
        private readonly string directory;
        private readonly string fileName;
        private readonly int maxArchivedFiles;

        public RollingFlatFilePurger(string directory, string fileName, int maxArchivedFiles)
        {
            this.directory = directory;
            this.fileName = fileName;
            this.maxArchivedFiles = maxArchivedFiles;
        }

        public void Purge()
        {
            string pattern = Path.GetFileNameWithoutExtension(fileName) + ".*" + Path.GetExtension(fileName);
            var archives = new DirectoryInfo(directory).GetFiles(pattern)
                .Where(file => file.Name != fileName)
                .OrderByDescending(file => file.LastWriteTimeUtc)
                .ThenByDescending(file => file.Name);
            foreach (var archive in archives.Skip(maxArchivedFiles))
            {
                archive.Delete();
            }
        }
    }
}
