/*
 * Bridges the untyped, pointer-based pixel copy to a typed copy that derived sources implement.
 * The sealed override wraps the caller's raw buffer as BitmapLockData<TPixel>, and only the
 * abstract generic OnCopyPixels does the actual work.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging
{
    internal abstract partial class BitmapSource<TPixel>
        : BitmapSource,
          IBitmapSource<TPixel>
        where TPixel: unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// Sources built from a size alone get 96 by 96 DPI.
        /// </summary>
        protected BitmapSource(SizeInt32 size)
            : this(size, null, new Vector2Double(96.0, 96.0))
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal void CopyPixels<TBitmapLockData>(TBitmapLockData data, Point2Int32 offset)
            where TBitmapLockData: IBitmapLockData<TPixel>
        {
            OnCopyPixels(data, offset);
        }

        protected sealed override unsafe void OnCopyPixels(void* pBuffer, int bufferStride, uint bufferSize, RectInt32? srcRect)
        {
            // A null rect means the whole source, so a 640x480 source copies (0,0,640,480).
            RectInt32 srcRect2 = srcRect ?? new RectInt32(Point2Int32.Zero, Size);
            // The lock data is sized to the requested rect, not the whole source, and the rect's
            // location becomes the source offset.
            var data = new BitmapLockData<TPixel>(srcRect2.Size, pBuffer, bufferStride, bufferSize);
            OnCopyPixels(data, srcRect2.Location);
        }

        protected abstract void OnCopyPixels<TBitmapLockData>(TBitmapLockData dst, Point2Int32 srcOffset)
            where TBitmapLockData : IBitmapLockData<TPixel>;
    }
}
