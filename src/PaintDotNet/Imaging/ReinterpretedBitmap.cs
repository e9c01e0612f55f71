/*
 * Presents an existing bitmap as a bitmap of pixel type TPixelDst without copying any pixels.
 * Locks pass straight through to the wrapped bitmap, and windows and clippers are views over this
 * object.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class ReinterpretedBitmap<TPixelDst>
    : ReinterpretedBitmap,
      IBitmap<TPixelDst>,
      IBitmapCreateWindow<TPixelDst>
    where TPixelDst : unmanaged, INaturalPixelInfo
{
    public ReinterpretedBitmap(IBitmap bitmap)
        : this(bitmap, palette: null)
    {
    }

    public unsafe IBitmapLock<TPixelDst> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
    {
        // The wrapped bitmap is locked with the same rect and options. Its raw buffer, stride and
        // size are then reused unchanged under the new pixel type.
        var sourceLock = Source.Lock(rect, lockOptions);
        var size = sourceLock.Size;
        var buffer = sourceLock.Buffer;
        var bufferStride = sourceLock.BufferStride;
        var bufferSize = sourceLock.BufferSize;

        // The source lock is passed along with its buffer, so the returned lock is tied to it.
        return new SharedBitmapLock<TPixelDst>(sourceLock, size, buffer, bufferStride, bufferSize);
    }

    public IBitmap<TPixelDst> CreateWindow(RectInt32 rect)
    {
        // The window is built over this reinterpreted view, not the wrapped bitmap, so it also
        // reads as TPixelDst.
        return new BitmapWindow<TPixelDst>(this, rect);
    }

    IBitmapSource<TPixelDst> IBitmapSourceCreateClipper<TPixelDst>.CreateClipper(RectInt32 rect)
    {
        // A clipper is simply a window over the same rect.
        return this.CreateWindow(rect);
    }
}
