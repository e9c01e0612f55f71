using System;
using System.IO;

namespace PaintDotNet
{
    internal static class PathUtil
    {
        /// <summary>
        /// True when <paramref name="path"/> lies inside <paramref name="dirPath"/>: directly in
        /// it, or (with <paramref name="recurse"/>) in any folder below it. Both paths are made
        /// full first, so ".." cannot step out; names are compared without regard to case, as
        /// Windows does.
        /// </summary>
        public static bool IsPathInDirectory(string dirPath, string path, bool recurse)
        {
            ArgumentNullException.ThrowIfNull(dirPath);
            ArgumentNullException.ThrowIfNull(path);

            string fullDirPath = Path.TrimEndingDirectorySeparator(Path.GetFullPath(dirPath));
            string? parentPath = Path.GetDirectoryName(Path.GetFullPath(path));

            while (parentPath is not null)
            {
                if (string.Equals(Path.TrimEndingDirectorySeparator(parentPath), fullDirPath, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                if (!recurse)
                {
                    return false;
                }

                parentPath = Path.GetDirectoryName(parentPath);
            }

            return false;
        }
    }
}
