/*
 * Transaction for HDR metadata that makes the HDR flag and the luminance levels settable. The
 * untyped ReplaceFrom forwards to the typed overload through a reference to the source as HDR
 * metadata.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

public interface IFileTypeHdrMetadataTransaction
    : IFileTypeMetadataSectionTransaction,
      IReadOnlyFileTypeHdrMetadata
{
    new bool IsHdrDocument { get; set; }
    new float? ContentMaxLuminanceNits { get; set; }

    new float SceneReferredSdrWhiteLevelNits { get; set; }

    void ReplaceFrom(IReadOnlyFileTypeHdrMetadata source);
    void IFileTypeMetadataSectionTransaction.ReplaceFrom(IReadOnlyFileTypeMetadataSection source)
    {
        using var hdrMetadataRef = source.CreateRef<IReadOnlyFileTypeHdrMetadata>();
        this.ReplaceFrom(hdrMetadataRef);
    }
}
