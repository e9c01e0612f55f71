namespace PaintDotNet.Imaging;

/// <summary>
/// The order of the color channels in memory: B, G, R or R, G, B.
/// </summary>
public enum RgbComponentOrder
{
    Bgr,
    Rgb
}
