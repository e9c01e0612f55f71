/*
 * Generic source wrapper that tags a WICBitmapSource with an unmanaged pixel type TPixel; its
 * constructor hands the IWICBitmapSource pointer straight to the base.
 */
using PaintDotNet.Imaging;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.Imaging
{
    internal unsafe class WICBitmapSourceT<TPixel>
        : WICBitmapSource,
          IBitmapSource<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        internal WICBitmapSourceT(IWICBitmapSource* pBitmapSource)
            : base(pBitmapSource)
        {
        }
    }
}
