/*
 * Index-based access to the readers in a metadata block. The single lookup throws on any interop
 * error, while the enumeration silently skips indices that fail.
 */
using PaintDotNet.Interop;
using System.Collections.Generic;

namespace PaintDotNet.Imaging
{
    internal static class MetadataBlockReaderExtensions
    {
        public static IMetadataReader GetReaderByIndex(this IMetadataBlockReader blockReader, int index)
        {
            blockReader.TryGetReaderByIndex(index, out IMetadataReader value).ThrowIfError();
            return value;
        }

        public static IEnumerable<IMetadataReader> EnumerateReaders(this IMetadataBlockReader blockReader)
        {
            // Count is read once, so the loop bound does not change during a lazy enumeration.
            for (int i = 0, count = blockReader.Count; i < count; ++i)
            {
                InteropErrorInfo error = blockReader.TryGetReaderByIndex(i, out IMetadataReader value);
                // Failed indices yield nothing, so fewer readers than Count may be returned.
                if (error.IsSuccess)
                {
                    yield return value;
                }
            }
        }
    }
}
