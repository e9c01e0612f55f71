/*
 * A typed lock adapter that passes its owner, the GDI+ bitmap and that bitmap's locked BitmapData
 * to the base class and adds only the IBitmapLock<TPixel> interface.
 */
using System.Drawing;
using Bitmap = System.Drawing.Bitmap;
using System.Drawing.Imaging;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Drawing
{
    internal partial class GdipBitmapLockAdapter<TPixel>
        : GdipBitmapLockAdapter,
          IBitmapLock<TPixel>
        where TPixel: unmanaged, INaturalPixelInfo
    {
        public GdipBitmapLockAdapter(
            GdipBitmapAdapter<TPixel> owner,
            Bitmap gdipBitmap,
            BitmapData gdipBitmapData)
            : base(owner, gdipBitmap, gdipBitmapData)
        {
        }
    }
}
