/*
 * Generic lock wrapper that tags a WICBitmapLock with an unmanaged pixel type TPixel; its
 * constructor passes the raw IWICBitmapLock pointer to the base.
 */
using PaintDotNet.Imaging;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.Imaging
{
    internal unsafe class WICBitmapLockT<TPixel>
        : WICBitmapLock,
          IBitmapLock<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        internal WICBitmapLockT(IWICBitmapLock* pBitmapLock)
            : base(pBitmapLock)
        {
        }
    }
}
