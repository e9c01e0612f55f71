namespace PaintDotNet.Imaging;

/// <summary>
/// The sampling used by an imaging scaler; values equal the native WICBitmapInterpolationMode.
/// Fant averages all covered source pixels, which suits downscaling.
/// </summary>
public enum BitmapInterpolationMode
{
    NearestNeighbor = 0,
    Linear = 1,
    Cubic = 2,
    Fant = 3,
    HighQualityCubic = 4,
}
