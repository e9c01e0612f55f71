/*
 * Index-based access to the writers in a metadata block, plus a filtered search. Unlike the reader
 * enumeration, a failing index throws here rather than being skipped. FindWriters yields the
 * matching writers to the caller and disposes the others itself. Both enumerations are lazy, so
 * nothing is fetched until iteration begins.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Imaging
{
    internal static class MetadataBlockWriterExtensions
    {
        public static IMetadataWriter GetWriterByIndex(this IMetadataBlockWriter blockWriter, int index)
        {
            blockWriter.TryGetWriterByIndex(index, out IMetadataWriter value).ThrowIfError();
            return value;
        }

        public static IEnumerable<IMetadataWriter> EnumerateWriters(this IMetadataBlockWriter blockWriter)
        {
            for (int i = 0, count = blockWriter.Count; i < count; ++i)
            {
                // Goes through GetWriterByIndex, so an error at any index throws during iteration.
                IMetadataWriter writer = blockWriter.GetWriterByIndex(i);
                yield return writer;
            }
        }

        internal static IEnumerable<IMetadataWriter> FindWriters(this IMetadataBlockWriter blockWriter, Func<IMetadataWriter, bool> predicate)
        {
            foreach (IMetadataWriter writer in blockWriter.EnumerateWriters())
            {
                if (predicate(writer))
                {
                    yield return writer;
                }
                else
                {
                    // Rejected writers are disposed here, and yielded writers become the caller's
                    // to dispose.
                    writer.Dispose();
                }
            }
        }
    }
}
