using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The HDR section: whether the document holds high-dynamic-range content, its peak luminance
/// and the luminance of SDR white, in nits.
/// </summary>
public interface IReadOnlyFileTypeHdrMetadata
    : IReadOnlyFileTypeMetadataSection,
      IObjectRef,
      IInternalImpl
{
    bool IsHdrDocument { get; }

    float? ContentMaxLuminanceNits { get; }

    float SceneReferredSdrWhiteLevelNits { get; }

    internal FileTypeHdrMetadataSnapshot GetSnapshot();

    new IFileTypeHdrMetadata Clone();
}
