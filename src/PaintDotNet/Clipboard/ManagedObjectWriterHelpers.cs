/*
 * Writes a managed object to a clipboard data stream with BinaryFormatter, and names the clipboard
 * format after the type's full name.
 */
using PaintDotNet.Serialization;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;

namespace PaintDotNet.Clipboard
{
    internal static class ManagedObjectWriterHelpers
    {
        public static string GetFormatName<T>()
        {
            return typeof(T).FullName!;
        }

        public static void Write<T>(Stream dataStream, T data, CompressionLevel compressionLevel = CompressionLevel.Optimal)
            where T : class
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // The chosen GZip compression level reaches the DeferredFormatter under a MemoryBlock
            // key, and the formatter is attached through the streaming context.
            // FinishSerialization must come after Serialize on the same stream.
            DeferredFormatter deferredFormatter =
                new DeferredFormatter(null!, ArrayUtil.Infer(KeyValuePair.Create<object, object>(MemoryBlock.GZipCompressionLevelDeferredFormatterKey, compressionLevel.GetBoxed())));
            formatter.Context = new(formatter.Context.State, deferredFormatter);
            formatter.Serialize(dataStream, data);
            deferredFormatter.FinishSerialization(dataStream);
        }
    }
}
