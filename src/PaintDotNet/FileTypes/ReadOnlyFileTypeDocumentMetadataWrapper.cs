/*
 * Builds a read-only view of document-level metadata by wrapping each of its five sections (EXIF,
 * IPTC, XMP, HDR and custom) once in the constructor and registering them with the base class; the
 * typed properties then look those wrappers up by section kind.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

internal sealed class ReadOnlyFileTypeDocumentMetadataWrapper :
    ReadOnlyFileTypeMetadataWrapperBase<IReadOnlyFileTypeDocumentMetadata>, IReadOnlyFileTypeDocumentMetadata
{
    public ReadOnlyFileTypeDocumentMetadataWrapper(
        IReadOnlyFileTypeDocumentMetadata metadata)
        : base(metadata)
    {
        this.RegisterSection(new ReadOnlyFileTypeExifMetadataWrapper(this.Metadata.Exif));
        this.RegisterSection(new ReadOnlyFileTypeIptcMetadataWrapper(this.Metadata.Iptc));
        this.RegisterSection(new ReadOnlyFileTypeXmpMetadataWrapper(this.Metadata.Xmp));
        this.RegisterSection(new ReadOnlyFileTypeHdrMetadataWrapper(this.Metadata.Hdr));
        this.RegisterSection(new ReadOnlyFileTypeCustomMetadataWrapper(this.Metadata.Custom));
    }

    /// <summary>
    /// Each cast assumes GetSection returns, for that kind, the wrapper registered in the
    /// constructor.
    /// </summary>
    public IReadOnlyFileTypeExifMetadata Exif => (IReadOnlyFileTypeExifMetadata)GetSection(FileTypeMetadataSectionKind.Exif);
    public IReadOnlyFileTypeIptcMetadata Iptc => (IReadOnlyFileTypeIptcMetadata)GetSection(FileTypeMetadataSectionKind.Iptc);
    public IReadOnlyFileTypeXmpMetadata Xmp => (IReadOnlyFileTypeXmpMetadata)GetSection(FileTypeMetadataSectionKind.Xmp);
    public IReadOnlyFileTypeHdrMetadata Hdr => (IReadOnlyFileTypeHdrMetadata)GetSection(FileTypeMetadataSectionKind.Hdr);
    public IReadOnlyFileTypeCustomMetadata Custom => (IReadOnlyFileTypeCustomMetadata)GetSection(FileTypeMetadataSectionKind.Custom);

    /// <summary>
    /// Clone bypasses the section wrappers and returns the underlying metadata's writable clone.
    /// </summary>
    public IFileTypeDocumentMetadata Clone() => Metadata.Clone();
}
