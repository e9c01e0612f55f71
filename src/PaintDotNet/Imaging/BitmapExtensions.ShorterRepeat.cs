/*
 * Adds convenience calls to bitmaps. CreateWindow uses the bitmap's own window support when it has
 * it and otherwise wraps the bitmap in a BitmapWindow. Lock covers the full bitmap by building a
 * rectangle from its size.
 */
namespace PaintDotNet.Imaging
{
    using System.Diagnostics.CodeAnalysis;
    using PaintDotNet.ComponentModel;
    using PaintDotNet.Rendering;

    internal static class BitmapExtensions
    {
        public static IBitmap CreateWindow(this IBitmap bitmap, RectInt32 rect)
        {
            // The ref from the cast is disposed when the method returns, after the window is made.
            // A bitmap that can't act as IBitmapCreateWindow falls back to the general
            // BitmapWindow.
            using var createWindow = bitmap.TryCastOrCreateRef<IBitmapCreateWindow>();
            if (createWindow.HasRef)
            {
                return createWindow.Ref.CreateWindow(rect);
            }
            else
            {
                return new BitmapWindow(bitmap, rect);
            }
        }

        public static IBitmap<TPixel> CreateWindow<TPixel>(this IBitmap<TPixel> bitmap, RectInt32 rect)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            using var createWindow = bitmap.TryCastOrCreateRef<IBitmapCreateWindow<TPixel>>();
            if (createWindow.HasRef)
            {
                return createWindow.Ref.CreateWindow(rect);
            }
            else
            {
                return new BitmapWindow<TPixel>(bitmap, rect);
            }
        }

        public static IBitmapLock Lock(this IBitmap bitmap, BitmapLockOptions lockOptions)
        {
            var bitmapSize = bitmap.Size;
            // The rectangle starts at the origin; e.g. a 640×480 bitmap locks (0, 0, 640, 480).
            var rect = new RectInt32(0, 0, bitmapSize.Width, bitmapSize.Height);
            return bitmap.Lock(rect, lockOptions);
        }

        public static IBitmapLock<TPixel> Lock<TPixel>(this IBitmap<TPixel> bitmap, BitmapLockOptions lockOptions)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            var bitmapSize = bitmap.Size;
            var rect = new RectInt32(0, 0, bitmapSize.Width, bitmapSize.Height);
            return bitmap.Lock(rect, lockOptions);
        }
    }
}
