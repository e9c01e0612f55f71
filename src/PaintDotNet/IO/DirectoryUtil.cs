using System.Collections.Generic;
using System.IO;

namespace PaintDotNet.IO;

internal static class DirectoryUtil
{
    /// <summary>
    /// The files in <paramref name="dirPath"/> (and, with <see cref="SearchOption.AllDirectories"/>,
    /// its subfolders) whose names match <paramref name="searchPattern"/>. Subfolders that cannot be
    /// read are skipped instead of ending the whole listing; hidden and system files are listed too.
    /// </summary>
    public static IEnumerable<string> EnumerateFiles(string dirPath, string searchPattern, SearchOption searchOption)
    {
        EnumerationOptions options = new()
        {
            RecurseSubdirectories = searchOption == SearchOption.AllDirectories,
            IgnoreInaccessible = true,
            AttributesToSkip = 0,
            MatchType = MatchType.Win32,
        };

        return Directory.EnumerateFiles(dirPath, searchPattern, options);
    }
}
