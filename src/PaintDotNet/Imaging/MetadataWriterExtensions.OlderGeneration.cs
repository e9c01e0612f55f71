/*
 * Extension methods over IMetadataWriter that turn its Try-style calls, which return
 * InteropErrorInfo, into calls that throw on error, and that serialize a writer's content through
 * WIC. GetSerializedContent goes through SerializeContent into a MemoryStream and returns the
 * bytes. The IMetadataItem overloads unpack Schema, ID and Value and forward to the overloads that
 * take them as separate arguments. EnumerateWriters and FindWriters lazily walk a writer's values
 * and hand the caller nested writers, which the caller then owns and must dispose.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.SystemLayer;
using System;
using System.Collections.Generic;
using System.IO;

namespace PaintDotNet.Imaging
{
    internal static class MetadataWriterExtensions
    {
        public static void SerializeContent(this IMetadataWriter writer, Stream stream, ContainerFormat containerFormat, PersistOptions persistOptions = PersistOptions.None)
        {
            // ThrowIfError turns a failing WIC result into an exception, so a failed serialization
            // never returns normally.
            WIC
                .SerializeMetadataContent(containerFormat, writer, persistOptions, stream)
                .ThrowIfError();
        }

        public static byte[] GetSerializedContent(this IMetadataWriter writer, ContainerFormat containerFormat, PersistOptions persistOptions = PersistOptions.None)
        {
            // ToArray copies the stream's whole length whatever its position, so where
            // serialization leaves the position does not matter. The stream is disposed only after
            // the copy is taken.
            using var ms = new MemoryStream();
            writer.SerializeContent(ms, containerFormat, persistOptions);
            return ms.ToArray();
        }

        public static long GetMetadataContentSize(this IMetadataWriter writer, ContainerFormat containerFormat)
        {
            // WIC reports the byte size the content would take in the given container format; the
            // size is only read if no error was thrown.
            var error = WIC.GetMetadataContentSize(containerFormat, writer, out long size);
            error.ThrowIfError();

            return size;
        }

        public static void RemoveValue(this IMetadataWriter writer, object schema, object id)
        {
            writer.TryRemoveValue(schema, id).ThrowIfError();
        }

        public static void RemoveValueByIndex(this IMetadataWriter writer, int index)
        {
            writer.TryRemoveValueByIndex(index).ThrowIfError();
        }

        public static void SetValue(this IMetadataWriter writer, object schema, object id, object value)
        {
            writer.TrySetValue(schema, id, value).ThrowIfError();
        }

        /// <summary>
        /// Forwards to the three-argument SetValue, so it throws on error in the same way.
        /// </summary>
        public static void SetValue(this IMetadataWriter writer, IMetadataItem item)
        {
            writer.SetValue(item.Schema, item.ID, item.Value);
        }

        public static void SetValueByIndex(this IMetadataWriter writer, int index, object schema, object id, object value)
        {
            writer.TrySetValueByIndex(index, schema, id, value).ThrowIfError();
        }

        public static void SetValueByIndex(this IMetadataWriter writer, int index, IMetadataItem item)
        {
            writer.SetValueByIndex(index, item.Schema, item.ID, item.Value);
        }

        /// <summary>
        /// Unlike SetValue(item), this returns the error info instead of throwing, leaving the
        /// caller to check it.
        /// </summary>
        public static InteropErrorInfo TrySetValue(this IMetadataWriter writer, IMetadataItem item) =>
            writer.TrySetValue(item.Schema, item.ID, item.Value);

        public static InteropErrorInfo TrySetValueByIndex(this IMetadataWriter writer, int index, IMetadataItem item) =>
            writer.TrySetValueByIndex(index, item.Schema, item.ID, item.Value);

        /// <summary>
        /// Lazily yields only the values that cast to IMetadataWriter. The caller owns each yielded
        /// writer and must dispose it. Every value is disposed here, since each yielded writer is a
        /// new ref.
        /// </summary>
        public static IEnumerable<IMetadataWriter> EnumerateWriters(this IMetadataWriter writer)
        {
            foreach (var value in writer.EnumerateValues())
            {
                if (value.Value is IObjectRef objectRef)
                {
                    var subWriter = objectRef.TryCreateRef<IMetadataWriter>();
                    if (subWriter != null)
                    {
                        yield return subWriter;
                    }
                }

                value.Dispose();
            }
        }

        /// <summary>
        /// Each writer that fails the predicate is disposed at once. Each writer that passes goes
        /// to the caller, who owns and must dispose it. The predicate sees every writer before
        /// either step.
        /// </summary>
        internal static IEnumerable<IMetadataWriter> FindWriters(this IMetadataWriter metadataWriter, Func<IMetadataWriter, bool> predicate)
        {
            foreach (var item in metadataWriter.EnumerateWriters())
            {
                if (predicate(item))
                {
                    yield return item;
                }
                else
                {
                    item.Dispose();
                }
            }
        }
    }
}
