using System.IO;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging
{
    internal static class MetadataWriterSerializeExtensions
    {
        /// <summary>
        /// Writes the writer's metadata to the stream as the container format lays it out (for
        /// JPEG, the APP segment with its marker and length); a failure throws.
        /// </summary>
        public static void SerializeMetadataContent(this IMetadataWriter writer, Stream stream, ContainerFormat containerFormat)
        {
            HRESULT hr = WIC.SerializeMetadataContent(containerFormat, writer, MetadataPersistOptions.Default, stream);
            TerraFX.Interop.Windows.Windows.ThrowIfFailed(hr);
        }
    }
}
