namespace PaintDotNet.Imaging;

/// <summary>
/// The kind of a chain of frames attached to a bitmap frame (the values of WICBitmapChainType).
/// </summary>
public enum BitmapChainType
{
    Alternate = 1,
    Layer = 2,
    Preview = 3,
    Thumbnail = 4,
    AlphaMap = 5,
    DepthMap = 6,
    GainMap = 7
}
