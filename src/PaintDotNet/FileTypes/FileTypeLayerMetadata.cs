using System;
using PaintDotNet.Imaging;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Metadata for one layer: the general sections from FileTypeMetadata plus a custom section,
/// registered under both its read-only and writable interfaces. The layer metadata owns that
/// section and frees it before the base on Dispose.
/// </summary>
internal sealed class FileTypeLayerMetadata :
    FileTypeMetadata,
    IFileTypeLayerMetadata
{
    private FileTypeCustomMetadata customMetadata;

    public FileTypeLayerMetadata()
    {
        this.customMetadata = new FileTypeCustomMetadata();
        // Registering makes the custom section reachable through the section lookup as well as
        // through Custom.
        this.RegisterSection<IReadOnlyFileTypeCustomMetadata, IFileTypeCustomMetadata>(this.customMetadata);
    }

    public FileTypeLayerMetadata(IReadOnlyFileTypeLayerMetadata source)
        : this()
    {
        ((IFileTypeLayerMetadata)this).ReplaceFrom(source);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.customMetadata, disposing);
        base.Dispose(disposing);
    }

    public IFileTypeCustomMetadata Custom => this.customMetadata;

    IReadOnlyFileTypeCustomMetadata IReadOnlyFileTypeLayerMetadata.Custom => this.customMetadata;

    /// <summary>
    /// Copies through the copy constructor, so the clone gets its own custom section.
    /// </summary>
    public override IFileTypeLayerMetadata Clone() => new FileTypeLayerMetadata(this);

    object ICloneable.Clone() => Clone();
}
