/*
 * Writable document metadata with one section each for EXIF, IPTC, XMP, HDR and custom data; its
 * default ReplaceFrom routes to IFileTypeMetadata.ReplaceFrom.
 */
namespace PaintDotNet.FileTypes;

public interface IFileTypeDocumentMetadata
    : IReadOnlyFileTypeDocumentMetadata,
      IFileTypeMetadata
{
    IFileTypeExifMetadata Exif { get; }

    IFileTypeIptcMetadata Iptc { get; }

    IFileTypeXmpMetadata Xmp { get; }

    IFileTypeHdrMetadata Hdr { get; }

    IFileTypeCustomMetadata Custom { get; }

    void ReplaceFrom(IReadOnlyFileTypeDocumentMetadata source) => ((IFileTypeMetadata)this).ReplaceFrom(source);
}
