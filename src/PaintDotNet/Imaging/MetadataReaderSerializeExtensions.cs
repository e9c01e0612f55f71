using PaintDotNet.ComponentModel;
using System.IO;

namespace PaintDotNet.Imaging;

internal static class MetadataReaderSerializeExtensions
{
    /// <summary>
    /// As the writer's form: the reader's metadata as the container format lays it out, written
    /// through the reader's object as a metadata writer (the imaging factory's handlers are both).
    /// </summary>
    public static void SerializeMetadataContent(this IMetadataReader reader, Stream stream, ContainerFormat containerFormat)
    {
        using IMetadataWriter writer = reader.CreateRef<IMetadataWriter>();
        writer.SerializeMetadataContent(stream, containerFormat);
    }
}
