using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

/// <summary>
/// The forms PngMetadataHelpers uses to reach a frame's metadata block writer, a query reader's
/// container format, and a metadata writer's items by name.
/// </summary>
internal static class PngMetadataHelpersExtensions
{
    extension(IMetadataQueryReader reader)
    {
        /// <summary>
        /// The format of the block the query reader reads (the imaging factory gives a query
        /// reader's metadata format as its container format).
        /// </summary>
        public ContainerFormat ContainerFormat => new ContainerFormat(reader.MetadataFormat.Guid);
    }

    /// <summary>
    /// A new reference to the frame's metadata block writer, released when the holder is disposed.
    /// </summary>
    public static OneShotDisposable<IMetadataBlockWriter> AsObjectRef(this IBitmapFrameEncode frame)
    {
        return OneShotDisposable.Create(frame.CreateRef<IMetadataBlockWriter>());
    }

    /// <summary>
    /// Sets the item with the given schema (name) and id (variant).
    /// </summary>
    public static void SetValue(this IMetadataWriter writer, object? name, object variant, object value)
    {
        writer.SetValue(name!, variant, value);
    }
}
