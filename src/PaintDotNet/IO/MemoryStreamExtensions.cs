/*
 * Copies a memory stream's bytes into an array, returning an empty array for an empty stream.
 */
namespace PaintDotNet.IO;

internal static class MemoryStreamExtensions
{
    /// <summary>
    /// Obsolete with error set, so any call fails to compile.
    /// </summary>
    [Obsolete("Use ToArray() instead.", true)]
    public static byte[] ToArrayEx(MemoryStream memoryStream)
    {
        if (memoryStream.Length == 0)
        {
            return [];
        }
        else
        {
            return memoryStream.ToArray();
        }
    }
}
