/*
 * Wraps IMetadataReader's Try methods. GetValue and GetValueByIndex throw on failure, while the
 * TryGetValueByIndex overload hands back both the error info and the item. Every raw value goes to
 * MetadataItem.CreateTakeOwnership, so the returned item carries the value from then on.
 * EnumerateValues skips failing indices; EnumerateReaders and FindReader build on it to pull
 * nested readers out of IObjectRef values. ToMetadataWriter turns a reader into a writer through
 * the imaging factory.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;

namespace PaintDotNet.Imaging
{
    internal static class MetadataReaderExtensions
    {
        public static IMetadataItem GetValue(this IMetadataReader reader, object schema, object id)
        {
            var errorInfo = reader.TryGetValue(schema, id, out object? value);
            errorInfo.ThrowIfError();

            // The item takes ownership of the value, so disposing the item is how the value is
            // released.
            return MetadataItem.CreateTakeOwnership(schema, id, value);
        }

        public static IMetadataItem GetValueByIndex(this IMetadataReader reader, int index)
        {
            var errorInfo = reader.TryGetValueByIndex(index, out var schema, out var id, out object? value);
            errorInfo.ThrowIfError();

            return MetadataItem.CreateTakeOwnership(schema, id, value);
        }

        public static InteropErrorInfo TryGetValueByIndex(this IMetadataReader reader, int index, out IMetadataItem? item)
        {
            var errorInfo = reader.TryGetValueByIndex(index, out var schema, out var id, out object? value);

            if (errorInfo.IsSuccess)
            {
                item = MetadataItem.CreateTakeOwnership(schema, id, value);
            }
            else
            {
                item = null;
            }

            return errorInfo;
        }

        public static IEnumerable<IMetadataItem> EnumerateValues(this IMetadataReader reader)
        {
            // Count is read once up front, and failing indices are skipped: with a count of 3 and
            // index 1 failing, items 0 and 2 are yielded.
            for (int i = 0, count = reader.Count; i < count; ++i)
            {
                var errorInfo = reader.TryGetValueByIndex(i, out var value);

                if (errorInfo.IsSuccess)
                {
                    yield return value!;
                }
            }
        }

        public static IEnumerable<IMetadataReader> EnumerateReaders(this IMetadataReader reader)
        {
            foreach (var item in reader.EnumerateValues())
            {
                if (item.Value is IObjectRef objRef)
                {
                    // TryCreateRef gives a separate reference, so the reader stays usable after
                    // its item is disposed below; the caller disposes each yielded reader.
                    var metadataReader = objRef.TryCreateRef<IMetadataReader>();

                    if (metadataReader is not null)
                    {
                        yield return metadataReader;
                    }
                }

                // The item is disposed only after the consumer asks for the next element, whether
                // or not a reader was yielded from it.
                item.Dispose();
            }
        }

        internal static IEnumerable<IMetadataReader> FindReader(this IMetadataReader metadataReader, Func<IMetadataReader, bool> predicate)
        {
            foreach (var reader in metadataReader.EnumerateReaders())
            {
                if (predicate(reader))
                {
                    yield return reader;
                }
                else
                {
                    // A rejected reader is disposed at once, while a matching reader passes to the
                    // caller, who disposes it.
                    reader.Dispose();
                }
            }
        }

        public static IMetadataWriter ToMetadataWriter(this IMetadataReader reader)
        {
            // The writer uses the vendor from the reader's own handler info.
            return reader.ToMetadataWriter(reader.HandlerInfo.Vendor);
        }

        public static IMetadataWriter ToMetadataWriter(this IMetadataReader reader, VendorID? vendor)
        {
            // The factory reference is released when the using block ends, after the writer has
            // been created from the reader.
            using (var imagingFactory = ImagingFactory.Instance.CastOrCreateRef<IImagingComponentFactory>())
            {
                return imagingFactory.Ref.CreateMetadataWriterFromReader(reader, vendor);
            }
        }
    }
}
