namespace PaintDotNet.Imaging;

/// <summary>
/// The four 4-channel color layouts: channel order (BGRA or RGBA in memory) and whether the color
/// channels are premultiplied by alpha.
/// </summary>
public enum RgbaFormat
{
    Bgra,
    Pbgra,
    Rgba,
    Prgba
}
