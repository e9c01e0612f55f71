using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A document that a loader fills: it makes layers, adds them to its list, and sets the
/// resolution, the metadata and the colour context.
/// </summary>
public interface IFileTypeDocument
    : IReadOnlyFileTypeDocument,
      IObjectRef,
      IInternalImpl
{
    new IFileTypeLayerList Layers { get; }

    new IFileTypeDocumentMetadata Metadata { get; }

    new Resolution Resolution { get; set; }

    /// <summary>
    /// Makes a transparent layer of the document's size and pixel format; it is not in the
    /// document until it is added to <see cref="Layers"/>.
    /// </summary>
    IFileTypeBitmapLayer CreateBitmapLayer();

    void SetColorContext(IColorContext colorContext);
}
