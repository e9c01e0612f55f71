namespace PaintDotNet.Imaging;

/// <summary>
/// The trade-off between speed and quality when a raw image is developed; values equal the native WICRawRenderMode.
/// </summary>
public enum RawRenderMode
{
    Draft = 1,
    Normal = 2,
    BestQuality = 3,
}
