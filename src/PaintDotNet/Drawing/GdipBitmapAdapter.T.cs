using System.Drawing;
using System.Drawing.Imaging;
using Bitmap = System.Drawing.Bitmap;
using PaintDotNet.Imaging;

namespace PaintDotNet.Drawing
{
    internal sealed partial class GdipBitmapAdapter<TPixel>
    {
        public GdipBitmapAdapter(Bitmap gdipBitmap)
            : base(gdipBitmap)
        {
        }

        // Lock hands out the typed lock, so the base Lock's result can be cast to
        // IBitmapLock<TPixel>.
        protected override GdipBitmapLockAdapter CreateLockAdapter(Bitmap bitmap, BitmapData bitmapData)
        {
            return new GdipBitmapLockAdapter<TPixel>(this, bitmap, bitmapData);
        }
    }
}
