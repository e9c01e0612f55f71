/*
 * Enumerates the metadata writers nested inside a writer's values and filters them by a predicate.
 * EnumerateWriters walks the values and yields a new writer ref for each value that yields one,
 * disposing the item once enumeration moves past it. FindWriters passes each of those refs to the
 * predicate, yielding the matches and disposing the rest. The caller owns, and must dispose, every
 * writer it receives.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    public static class MetadataWriterExtensions
    {
        public static IEnumerable<IMetadataWriter> EnumerateWriters(this IMetadataWriter writer)
        {
            foreach (var item in writer.EnumerateValues())
            {
                if (item.Value is IObjectRef boxedVariant)
                {
                    if (boxedVariant is IMetadataWriter w)
                    {
                        // The item's value is itself a writer, so a new ref to it is handed out.
                        if (w.TryCreateRef<IMetadataWriter>() is IMetadataWriter wRef)
                        {
                            yield return wRef;
                        }
                    }
                    else
                    {
                        // Any other boxed object is asked for a writer ref; if that gives no
                        // writer, the item is skipped.
                        if (boxedVariant.TryCreateRef<IMetadataWriter>() is IMetadataWriter w2)
                        {
                            yield return w2;
                        }
                    }
                }

                // Reached for every item; any yielded writer is a new ref created from it.
                item.Dispose();
            }
        }

        internal static IEnumerable<IMetadataWriter> FindWriters(
            this IMetadataWriter metadataWriter,
            Func<IMetadataWriter, bool> predicate)
        {
            foreach (var writer in metadataWriter.EnumerateWriters())
            {
                if (predicate(writer))
                {
                    yield return writer;
                }
                else
                {
                    // A rejected writer is still a new ref from EnumerateWriters, and nothing else
                    // holds it to release it.
                    writer.Dispose();
                }
            }
        }
    }
}
