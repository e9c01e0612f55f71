/*
 * Read-only view of layer metadata, which has only a custom section: the constructor wraps and
 * registers it, Custom fetches it back by kind, and Clone returns the underlying metadata's
 * writable clone.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

internal sealed class ReadOnlyFileTypeLayerMetadataWrapper :
    ReadOnlyFileTypeMetadataWrapperBase<IReadOnlyFileTypeLayerMetadata>, IReadOnlyFileTypeLayerMetadata
{
    public ReadOnlyFileTypeLayerMetadataWrapper(
        IReadOnlyFileTypeLayerMetadata metadata)
        : base(metadata)
    {
        this.RegisterSection(new ReadOnlyFileTypeCustomMetadataWrapper(this.Metadata.Custom));
    }

    public IReadOnlyFileTypeCustomMetadata Custom => (IReadOnlyFileTypeCustomMetadata)GetSection(FileTypeMetadataSectionKind.Custom);
    public IFileTypeLayerMetadata Clone() => Metadata.Clone();
}
