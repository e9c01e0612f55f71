/*
 * Owns a zero-filled pixel buffer of the given size and a transformer that the caller's function
 * builds over that buffer. SourceBuffer exposes the buffer as a region that callers can fill.
 * Dispose frees both the buffer and the transformer.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Imaging;

internal sealed class IndirectBitmapSource<TPixelSource, TPixelDst>
    : RefTrackedObject,
      IIndirectBitmapSource<TPixelSource, TPixelDst>
    where TPixelSource : unmanaged, INaturalPixelInfo
    where TPixelDst : unmanaged, INaturalPixelInfo
{
    private ILockedBitmap<TPixelSource>? sourceBuffer;
    private RegionPtr<TPixelSource> sourceBufferRegion;
    private IBitmapSource<TPixelDst>? transformer;

    public IndirectBitmapSource(SizeInt32 bufferSize, Func<IBitmapSource<TPixelSource>, IBitmapSource<TPixelDst>> createTransformerFunc)
    {
        // The buffer is allocated before the function runs, because the transformer is built
        // directly over it.
        sourceBuffer = BitmapAllocator.Allocate<TPixelSource>(bufferSize, BitmapAllocationOptions.ZeroFill);
        sourceBufferRegion = sourceBuffer.AsRegionPtr();
        transformer = createTransformerFunc(this.sourceBuffer).NotNull($"{nameof(createTransformerFunc)}(this.sourceBuffer)");
    }

    protected override void Dispose(bool disposing)
    {
        sourceBuffer.Free(disposing);
        // The region is reset because it points into the buffer that was just freed.
        sourceBufferRegion = default;

        transformer.Free(disposing);

        base.Dispose(disposing);
    }

    public RegionPtr<TPixelSource> SourceBuffer => sourceBufferRegion;
}
