using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Imaging
{
    public static partial class MetadataReaderExtensions
    {
        /// <summary>
        /// Yields each nested reader found among the block's items. Items that aren't readers are
        /// disposed here, but every yielded reader is owned by the caller, who must dispose it.
        /// </summary>
        public static IEnumerable<IMetadataReader> EnumerateReaders(this IMetadataReader reader)
        {
            foreach (var item in GetItems(reader))
            {
                if (item.Value is IObjectRef boxedVariant)
                {
                    // Items whose value is an object ref but not a reader yield nothing and are
                    // only disposed.
                    var r = boxedVariant.TryCreateRef<IMetadataReader>();
                    if (r is not null)
                    {
                        yield return r;
                    }
                }

                // Runs for every item, yielded or not, because the yielded reader is a separate
                // ref created from the item, not the item itself.
                item.Dispose();
            }
        }

        /// <summary>
        /// Yields only readers passing the predicate; the rejected ones are disposed at once, so
        /// the caller owns just what it receives.
        /// </summary>
        internal static IEnumerable<IMetadataReader> FindReaders(
            this IMetadataReader metadataReader,
            Func<IMetadataReader, bool> predicate)
        {
            foreach (var reader in metadataReader.EnumerateReaders())
            {
                if (predicate(reader))
                {
                    yield return reader;
                }
                else
                {
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Keeps the source reader's own vendor for the copy.
        /// </summary>
        public static IMetadataWriter ToMetadataWriter(this IMetadataReader reader)
        {
            Validate.IsNotNull(reader);
            VendorID? vendor = reader.HandlerInfo.Vendor;
            return ToMetadataWriter(reader, in vendor);
        }

        public static IMetadataWriter ToMetadataWriter(this IMetadataReader reader, in VendorID? vendor)
        {
            // Requirements:
            // - Output needs to be IMetadataWriter, not IMetadataEditor
            //      - Because if we give them IMetadataEditor they won't be able to Dispose of the original reader and instead be left with a dangling ref
            // - Reader needs to remain valid in the scenario that the passed in reader was borrowed from a metadata query
            //      - this means we need to do a deep copy here rather than take ownership of the reader

            using var factory = ImagingFactory.Instance.CastOrCreateRefUnsafe<IImagingComponentFactory>();
            return factory.Ref.CreateMetadataWriterFromReader(reader, in vendor);
        }
    }
}
