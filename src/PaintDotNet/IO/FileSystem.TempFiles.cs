using System;
using System.IO;

namespace PaintDotNet.IO;

internal static partial class FileSystem
{
    /// <summary>
    /// Returns a new, unused file path in the temp folder for data that lives only as long as
    /// this session (process). The file is not created.
    /// </summary>
    public static string GetSessionFileName()
    {
        string fileName = $"session.{Environment.ProcessId}.{Guid.NewGuid():N}.tmp";
        return Path.Combine(Path.GetTempPath(), fileName);
    }

    /// <summary>
    /// Creates a new temp file for reading and writing at the given path. Nobody else may open
    /// it, and it is deleted when the stream is closed.
    /// </summary>
    public static FileStream CreateTempFile(string filePath, int bufferSize)
    {
        return new FileStream(
            filePath,
            FileMode.CreateNew,
            FileAccess.ReadWrite,
            FileShare.None,
            bufferSize,
            FileOptions.DeleteOnClose);
    }
}
