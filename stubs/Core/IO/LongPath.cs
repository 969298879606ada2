// Stand-in for the shell framework's path helpers.
using System;
using System.IO;

namespace NationalInstruments.Core.IO
{
    public static class LongPath
    {
        public static string GetDirectoryName(string path) => Path.GetDirectoryName(path);

        public static string Combine(params string[] paths) => Path.Combine(paths);

        /// <summary>True when the path is the directory itself or lies below it.</summary>
        public static bool IsPathInDirectory(string path, string directory)
        {
            string fullPath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string fullDirectory = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return fullPath.Equals(fullDirectory, StringComparison.OrdinalIgnoreCase)
                || fullPath.StartsWith(fullDirectory + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
    }
}
