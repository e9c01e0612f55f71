namespace PaintDotNet.Imaging;

/// <summary>
/// Indicates the JPEG XR overlap processing option.
/// </summary>
public enum JpegXROverlapProcessingOption
{
    /// <summary>
    /// Overlap processing smooths block edges; higher levels smooth more.
    /// </summary>
    None,
    OneLevelSoftTiling,
    TwoLevelsSoftTiling,
    OneLevelHardTiling,
    TwoLevelsHardTiling,
}
