namespace PaintDotNet.Imaging;

/// <summary>
/// Specifies the filter used for PNG encoding.
/// </summary>
public enum PngFilterOption
{
    /// <summary>
    /// Unspecified (0) is distinct from None (0x01), which applies no filter.
    /// </summary>
    Unspecified = 0,
    None = 0x01,
    Sub = 0x02,
    Up = 0x03,
    Average = 0x04,
    Paeth = 0x05,
    Adaptive = 0x06,
    Default = Unspecified,
    NoFilter = None,
    NoNeighborSamples = None,
}
