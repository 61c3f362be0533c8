using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Google.Hpe.Utils
{
    /// <summary>
    /// Housekeeping of log files.
    /// </summary>
    public static class LogUtil
    {
        /// <summary>
        /// Above this many bytes in all, a log file and its per-run files are backed up.
        /// </summary>
        public const long MaxLogSize = 10 * 1024 * 1024;

        private const string BackupExtension = ".bak";

        /// <summary>
        /// Backs up <paramref name="basePath"/> and its per-run files (same folder, named the base
        /// name, one of <paramref name="separators"/>, anything, then the base extension) when
        /// together they exceed <see cref="MaxLogSize"/>: the previous backups of those names are
        /// deleted and each file is renamed to its name plus ".bak".
        /// </summary>
        public static void BackUpLogFileIfLarge(string basePath, IEnumerable<string> separators)
        {
            string directory = Path.GetDirectoryName(Path.GetFullPath(basePath));
            if (!Directory.Exists(directory))
            {
                return;
            }

            string name = Path.GetFileNameWithoutExtension(basePath);
            string extension = Path.GetExtension(basePath);
            string[] patterns = separators.Select(separator => $"{name}{separator}*{extension}")
                .Append(Path.GetFileName(basePath))
                .ToArray();
            string[] files = patterns.SelectMany(pattern => Directory.GetFiles(directory, pattern))
                .Where(file => !file.EndsWith(BackupExtension))
                .Distinct()
                .ToArray();
            if (files.Sum(file => new FileInfo(file).Length) <= MaxLogSize)
            {
                return;
            }

            foreach (string backup in patterns.SelectMany(
                         pattern => Directory.GetFiles(directory, pattern + BackupExtension)))
            {
                File.Delete(backup);
            }

            foreach (string file in files)
            {
                File.Move(file, file + BackupExtension);
            }
        }
    }
}
