/*
 * An immutable value record of HDR settings, compared by value when the metadata detects changes.
 */
namespace PaintDotNet.FileTypes;

internal sealed record FileTypeHdrMetadataSnapshot(
    bool IsHdrDocument,
    float? ContentMaxLuminanceNits,
    float SceneReferredSdrWhiteLevelNits)
{
    /// <summary>
    /// Not an HDR document, no content maximum, and an 80-nit white level.
    /// </summary>
    public static FileTypeHdrMetadataSnapshot Default { get; } = new(IsHdrDocument: false, ContentMaxLuminanceNits: null, SceneReferredSdrWhiteLevelNits: 80);
}
