using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    public static partial class BitmapExtensions
    {
        /// <summary>
        /// Writes the whole source into this bitmap, its top-left pixel at the bitmap's top-left.
        /// The source must fit in the bitmap and have its pixel format; the pixels are copied
        /// unchanged into a write lock of the area the source covers.
        /// </summary>
        public static void WriteSource(this IBitmap dst, IBitmapSource source)
        {
            SizeInt32 sourceSize = source.Size;
            using IBitmapLock dstLock = dst.Lock(new RectInt32(Point2Int32.Zero, sourceSize), BitmapLockOptions.Write);
            source.CopyPixels(dstLock);
        }
    }
}
