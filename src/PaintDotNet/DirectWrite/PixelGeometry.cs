namespace PaintDotNet.DirectWrite;

/// <summary>
/// Subpixel order of the display, which ClearType uses to choose its per-channel coverage.
/// </summary>
public enum PixelGeometry
{
    Flat = (int)TerraFX.Interop.DirectX.DWRITE_PIXEL_GEOMETRY.DWRITE_PIXEL_GEOMETRY_FLAT,
    Rgb = (int)TerraFX.Interop.DirectX.DWRITE_PIXEL_GEOMETRY.DWRITE_PIXEL_GEOMETRY_RGB,
    Bgr = (int)TerraFX.Interop.DirectX.DWRITE_PIXEL_GEOMETRY.DWRITE_PIXEL_GEOMETRY_BGR,
    RGB = Rgb,
}
