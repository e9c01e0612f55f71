using System;
using System.Collections.Generic;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Imaging;

/// <summary>
/// Provides additional operations for <see cref="IMetadataBlockWriter"/>.
/// </summary>
public static class MetadataBlockWriterExtensions
{
    /// <summary>
    /// Enumerates the <see cref="IMetadataWriter"/> instances in the block writer.
    /// </summary>
    /// <param name="blockWriter">The block writer.</param>
    /// <returns>An <see cref="IEnumerable{T}"/> of <see cref="IMetadataWriter"/>.</returns>
    public static IEnumerable<IMetadataWriter> EnumerateWriters(this IMetadataBlockWriter blockWriter)
    {
        // Because this is an iterator, the check runs on the first MoveNext, not at the call.
        Validate.IsNotNull(blockWriter);

        for (int i = 0, count = blockWriter.Count; i < count; ++i)
        {
            var reader = blockWriter.GetWriterByIndex(i);

            // Ownership of each writer passes to the caller, who must dispose it.
            yield return reader;
        }
    }

    /// <summary>
    /// Writers the predicate rejects are disposed here; the caller owns and must dispose every
    /// writer it receives.
    /// </summary>
    internal static IEnumerable<IMetadataWriter> FindWriters(this IMetadataBlockWriter blockWriter, Func<IMetadataWriter, bool> predicate)
    {
        foreach (var writer in blockWriter.EnumerateWriters())
        {
            if (predicate(writer))
            {
                yield return writer;
            }
            else
            {
                // If enumeration stops early, writers not yet reached are never created, so
                // nothing is left undisposed.
                writer.Dispose();
            }
        }
    }
}
