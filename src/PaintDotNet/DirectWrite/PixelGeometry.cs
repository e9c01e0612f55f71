/*
 * The order of a display's sub-pixel stripes, used for ClearType; RGB is a second name with the
 * value of Rgb.
 */
namespace PaintDotNet.DirectWrite;

public enum PixelGeometry
{
    Flat = TerraFX.Interop.DirectX.DWRITE_PIXEL_GEOMETRY.DWRITE_PIXEL_GEOMETRY_FLAT,
    Rgb = TerraFX.Interop.DirectX.DWRITE_PIXEL_GEOMETRY.DWRITE_PIXEL_GEOMETRY_RGB,
    Bgr = TerraFX.Interop.DirectX.DWRITE_PIXEL_GEOMETRY.DWRITE_PIXEL_GEOMETRY_BGR,
    RGB = Rgb,
}
