/*
 * Typed-pixel counterpart of the non-generic Bitmap. Its size-only constructors use the shared
 * imaging factory and default to CacheOnLoad, and Lock exposes the base lock under the typed
 * IBitmapLock interface.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed partial class Bitmap<TPixel>
        : Bitmap,
          IBitmap<TPixel>
        where TPixel: unmanaged, INaturalPixelInfo
    {
        public Bitmap(SizeInt32 size, BitmapCreateCacheOption option = BitmapCreateCacheOption.CacheOnLoad)
            : this(size.Width, size.Height, option)
        {
        }

        public Bitmap(int width, int height, BitmapCreateCacheOption option = BitmapCreateCacheOption.CacheOnLoad)
            : this(ImagingFactory.Instance, width, height, option)
        {
        }

        public IBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            // The untyped lock from the base class is converted to IBitmapLock<TPixel> instead of
            // locking a second time.
            return base.Lock(rect, lockOptions).CastOrTransferRef<IBitmapLock<TPixel>>();
        }
    }
}
