namespace PaintDotNet.Imaging;

/// <summary>
/// A pixel type with four channels, three color and one alpha, in one of the <see cref="Imaging.RgbaFormat"/> layouts.
/// </summary>
public interface IRgbaPixelInfo
    : INaturalPixelInfo
{
    RgbaFormat RgbaFormat { get; }
}
