namespace PaintDotNet.Direct2D1;

/// <summary>
/// The sampling of the bitmap source effect when it scales; the values are those of <c>D2D1_BITMAPSOURCE_INTERPOLATION_MODE</c>.
/// </summary>
public enum BitmapSourceInterpolationMode
{
    NearestNeighbor = 0,
    Linear = 1,
    Cubic = 2,
    Fant = 6,
    MipmapLinear = 7,
}
