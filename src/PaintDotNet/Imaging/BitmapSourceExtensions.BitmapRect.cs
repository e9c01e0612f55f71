using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    partial class BitmapSourceExtensions
    {
        /// <summary>
        /// Copies the source's pixels, starting at srcOffset, into the dstRect area of dst (the
        /// area is locked for writing only while the copy runs, so tiles of one bitmap can be
        /// filled side by side).
        /// </summary>
        internal static void CopyPixels(this IBitmapSource source, IBitmap dst, Point2Int32 srcOffset, RectInt32 dstRect)
        {
            using IBitmapLock dstLock = dst.Lock(dstRect, BitmapLockOptions.Write);
            source.CopyPixels(dstLock, srcOffset);
        }
    }
}
