using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A document as a saver sees it: its size, pixel format, resolution, layers, metadata and colour
/// context, and the flattened image of its visible layers.
/// </summary>
public interface IReadOnlyFileTypeDocument
    : IObjectRef,
      IInternalImpl
{
    /// <summary>
    /// The factory that made the document; a codec uses it to make documents, metadata and
    /// property bags of the same kind.
    /// </summary>
    IFileTypeDocumentFactory Factory { get; }

    SizeInt32 Size { get; }

    /// <summary>
    /// The pixel format that every layer of the document has.
    /// </summary>
    PixelFormat PixelFormat { get; }

    Resolution Resolution { get; }

    /// <summary>
    /// The layers, bottom-most first.
    /// </summary>
    IReadOnlyFileTypeLayerList Layers { get; }

    IReadOnlyFileTypeDocumentMetadata Metadata { get; }

    /// <summary>
    /// The colour context of the document's pixels: the one that was set, or else the one that
    /// its metadata or its pixel format implies.
    /// </summary>
    IColorContext GetColorContext();

    /// <summary>
    /// The visible layers blended together with their opacity and blend mode, in the given
    /// pixel format.
    /// </summary>
    IFileTypeCompositeBitmap GetCompositeBitmap(in PixelFormat pixelFormat);

    /// <summary>
    /// The colour profile of the colour context, or null where none can be made of it.
    /// </summary>
    internal IColorProfile? TryGetColorProfile();
}
