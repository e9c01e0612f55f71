/*
 * Read-only HDR metadata section that forwards each property and the snapshot to the wrapped
 * InnerRef; Clone returns the inner object's unwrapped, writable clone.
 */
namespace PaintDotNet.FileTypes;

internal sealed class ReadOnlyFileTypeHdrMetadataWrapper(IReadOnlyFileTypeHdrMetadata innerRef)
    : ReadOnlyFileTypeMetadataSectionWrapper<IReadOnlyFileTypeHdrMetadata>(innerRef), IReadOnlyFileTypeHdrMetadata
{
    public bool IsHdrDocument => InnerRef.IsHdrDocument;
    public float? ContentMaxLuminanceNits => InnerRef.ContentMaxLuminanceNits;
    public float SceneReferredSdrWhiteLevelNits => InnerRef.SceneReferredSdrWhiteLevelNits;
    public FileTypeHdrMetadataSnapshot GetSnapshot() => InnerRef.GetSnapshot();
    public override IFileTypeHdrMetadata Clone() => InnerRef.Clone();
}
