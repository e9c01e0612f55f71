namespace PaintDotNet.Direct2D1;

/// <summary>
/// The alpha mode of the bitmap source effect's output; the values are those of <c>D2D1_BITMAPSOURCE_ALPHA_MODE</c>.
/// </summary>
public enum BitmapSourceAlphaMode
{
    Premultiplied = 1,
    Straight = 2,
}
