/*
 * Groups a document's five metadata sections, Exif, IPTC, XMP, HDR and custom, into one object.
 * Each section is created here and kept in its own field for the typed properties. It is also
 * registered with the base class under both its read-only and its writable interface. Copying and
 * cloning build a fresh set of sections and then fill them from a source.
 */
using System;

namespace PaintDotNet.FileTypes;

internal sealed class FileTypeDocumentMetadata
    : FileTypeMetadata, IFileTypeDocumentMetadata
{
    private FileTypeExifMetadata exifMetadata;
    private FileTypeIptcMetadata iptcMetadata;
    private FileTypeXmpMetadata xmpMetadata;
    private FileTypeHdrMetadata hdrMetadata;
    private FileTypeCustomMetadata customMetadata;

    public FileTypeDocumentMetadata()
    {
        this.exifMetadata = new FileTypeExifMetadata();
        this.iptcMetadata = new FileTypeIptcMetadata();
        this.xmpMetadata = new FileTypeXmpMetadata();
        this.hdrMetadata = new FileTypeHdrMetadata();
        this.customMetadata = new FileTypeCustomMetadata();

        // Registration runs after all five fields are set, and gives the base class each section
        // under its read-only and writable interface types.
        this.RegisterSection<IReadOnlyFileTypeExifMetadata, IFileTypeExifMetadata>(this.exifMetadata);
        this.RegisterSection<IReadOnlyFileTypeIptcMetadata, IFileTypeIptcMetadata>(this.iptcMetadata);
        this.RegisterSection<IReadOnlyFileTypeXmpMetadata, IFileTypeXmpMetadata>(this.xmpMetadata);
        this.RegisterSection<IReadOnlyFileTypeHdrMetadata, IFileTypeHdrMetadata>(this.hdrMetadata);
        this.RegisterSection<IReadOnlyFileTypeCustomMetadata, IFileTypeCustomMetadata>(this.customMetadata);
    }

    /// <summary>
    /// Runs the default constructor first, so all five sections exist and are registered before
    /// ReplaceFrom copies the source into them.
    /// </summary>
    public FileTypeDocumentMetadata(IReadOnlyFileTypeDocumentMetadata source)
        : this()
    {
        ((IFileTypeDocumentMetadata)this).ReplaceFrom(source);
    }

    protected override void Dispose(bool disposing)
    {
        // The sections created in the constructor are freed here, before the base class is
        // disposed.
        DisposableUtil.Free(ref this.exifMetadata, disposing);
        DisposableUtil.Free(ref this.iptcMetadata, disposing);
        DisposableUtil.Free(ref this.xmpMetadata, disposing);
        DisposableUtil.Free(ref this.hdrMetadata, disposing);
        DisposableUtil.Free(ref this.customMetadata, disposing);

        base.Dispose(disposing);
    }

    public IFileTypeExifMetadata Exif => this.exifMetadata;

    IReadOnlyFileTypeExifMetadata IReadOnlyFileTypeDocumentMetadata.Exif => this.exifMetadata;

    public IFileTypeIptcMetadata Iptc => this.iptcMetadata;

    IReadOnlyFileTypeIptcMetadata IReadOnlyFileTypeDocumentMetadata.Iptc => this.iptcMetadata;

    public IFileTypeXmpMetadata Xmp => this.xmpMetadata;

    IReadOnlyFileTypeXmpMetadata IReadOnlyFileTypeDocumentMetadata.Xmp => this.xmpMetadata;

    public IFileTypeHdrMetadata Hdr => this.hdrMetadata;

    IReadOnlyFileTypeHdrMetadata IReadOnlyFileTypeDocumentMetadata.Hdr => this.hdrMetadata;

    public IFileTypeCustomMetadata Custom => this.customMetadata;

    IReadOnlyFileTypeCustomMetadata IReadOnlyFileTypeDocumentMetadata.Custom => this.customMetadata;

    /// <summary>
    /// Clone goes through the copy constructor, so the result gets its own new section objects
    /// filled from this one.
    /// </summary>
    public override IFileTypeDocumentMetadata Clone() => new FileTypeDocumentMetadata(this);

    object ICloneable.Clone() => Clone();
}
