using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace BatchProcess.Core.Support.IO
{
    /// <summary>
    /// File and stream helpers
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// Copies the whole source stream into the target, then closes both
        /// </summary>
        public static void ReadWriteStream(Stream source, Stream target)
        {
            using (source)
            using (target)
                source.CopyTo(target);
        }

        /// <summary>
        /// The file version of an executable or library (0.0.0.0 when it has none)
        /// </summary>
        public static Version GetFileVersion(string path)
        {
            var info = FileVersionInfo.GetVersionInfo(path);
            return new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
        }

        /// <summary>
        /// The files in the existing folders whose extension (with the dot) is one of those given, ignoring case
        /// </summary>
        public static IEnumerable<string> GetFiles(string[] extensions, string[] folders, bool recursive)
        {
            var option = recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            return folders.Where(Directory.Exists)
                .SelectMany(folder => Directory.GetFiles(folder, "*", option))
                .Where(file => extensions.Any(ext => string.Equals(Path.GetExtension(file), ext, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// The name with every character that is invalid in a file name replaced by '_'
        /// </summary>
        public static string MakeValidFileName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }))
                name = name.Replace(c, '_');
            return name;
        }
    }
}
