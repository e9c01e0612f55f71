using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Makes the documents, metadata and property bags that loaders fill.
/// </summary>
public interface IFileTypeDocumentFactory
    : IObjectRef,
      IInternalImpl
{
    /// <summary>
    /// The pixel formats that a document can be made in.
    /// </summary>
    IReadOnlyList<PixelFormat> SupportedPixelFormats { get; }

    /// <summary>
    /// The pixel formats that the program edits without converting.
    /// </summary>
    IReadOnlyList<PixelFormat> NativePixelFormats { get; }

    /// <summary>
    /// Makes an empty document (no layers) of the given size, whose layers will have the given
    /// pixel format, which must be one of <see cref="SupportedPixelFormats"/>.
    /// </summary>
    IFileTypeDocument CreateDocument(SizeInt32 size, in PixelFormat pixelFormat);

    IFileTypeDocumentMetadata CreateDocumentMetadata();

    IFileTypeLayerMetadata CreateLayerMetadata();

    /// <summary>
    /// Makes an empty section of the given kind.
    /// </summary>
    IFileTypeMetadataSection CreateMetadataSection(FileTypeMetadataSectionKind sectionKind);

    IFileTypePropertyBag CreatePropertyBag();
}
