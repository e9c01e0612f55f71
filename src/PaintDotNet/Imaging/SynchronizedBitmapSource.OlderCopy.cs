/*
 * Wraps a bitmap source so that each pixel copy made through the wrapper runs under a lock. The
 * untyped wrapper holds the scope from this.sync.EnterScope while it copies. The typed wrapper
 * locks on the wrapped source object itself. Both free the source they wrap when they are
 * disposed, so they own it.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class SynchronizedBitmapSource(IBitmapSource source)
    : BitmapSourceBase()
{
    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref source, disposing);
        base.Dispose(disposing);
    }

    protected override unsafe void OnCopyPixels(
        void* buffer,
        int bufferStride,
        uint bufferSize,
        RectInt32 srcRect)
    {
        // The scope is disposed when the method exits, whether the copy returns or throws, so the
        // lock is released either way.
        using var syncScope = this.sync.EnterScope();
        source.CopyPixels(buffer, bufferStride, bufferSize, srcRect);
    }
}

internal sealed class SynchronizedBitmapSource<TPixel>(IBitmapSource<TPixel> source)
    : BitmapSourceBase<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref source, disposing);
        base.Dispose(disposing);
    }

    protected override void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
    {
        // Locking on the source instance serializes these copies with any other code that locks on
        // the same object.
        lock (source)
        {
            source.CopyPixels(dst, srcOffset);
        }
    }
}
