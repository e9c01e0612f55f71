using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

internal unsafe partial class WICBitmapLock<TPixel>
{
    /// <summary>
    /// A native object may be wrapped (or proxied) as this species only when its pixel format is
    /// TPixel's own format.
    /// </summary>
    protected static bool CheckSpeciesMatch(IWICBitmapLock* pObject)
        => GetPixelFormat(pObject) == PixelFormats.Get<TPixel>();
}
