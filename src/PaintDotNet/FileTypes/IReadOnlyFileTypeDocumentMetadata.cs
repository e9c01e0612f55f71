using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A document's metadata: its EXIF, IPTC, XMP, HDR and custom sections.
/// </summary>
public interface IReadOnlyFileTypeDocumentMetadata
    : IReadOnlyFileTypeMetadata,
      IObjectRef,
      IInternalImpl
{
    IReadOnlyFileTypeExifMetadata Exif { get; }

    IReadOnlyFileTypeIptcMetadata Iptc { get; }

    IReadOnlyFileTypeXmpMetadata Xmp { get; }

    IReadOnlyFileTypeHdrMetadata Hdr { get; }

    IReadOnlyFileTypeCustomMetadata Custom { get; }

    new IFileTypeDocumentMetadata Clone();
}
