/*
 * Lazily yields each reader of a metadata block by index from 0 to Count minus 1, reading Count
 * once and passing null results through.
 */
using System.Collections.Generic;

namespace PaintDotNet.Imaging;

public static class MetadataBlockReaderExtensions
{
    public static IEnumerable<IMetadataReader?> EnumerateReaders(this IMetadataBlockReader blockReader)
    {
        for (int i = 0, count = blockReader.Count; i < count; ++i)
        {
            yield return blockReader.GetReaderByIndex(i);
        }
    }
}
