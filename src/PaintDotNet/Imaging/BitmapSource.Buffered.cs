/*
 * Puts a row buffer in front of a source, or skips the buffer when it can. Create returns a
 * solid-color source for solid sources, a reference to the source itself when it already is a
 * bitmap, and otherwise a new buffered instance. The constructor allocates or adopts a buffer as
 * wide as the source, locks it for read-write access, and starts with an empty buffered row range.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging;

internal sealed partial class BufferedBitmap<TPixel>
    : BitmapSourceBase<TPixel>,
      IBitmapSourceMetadataOnlyTransform<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    public static IBitmapSource<TPixel> Create(
        IBitmapSource<TPixel> source,
        IBitmap<TPixel>? buffer,
        int? maxBufferHeightLog2,
        bool threadSafe)
    {
        if (source.IsSolidColorBitmapSource(out TPixel pixel))
        {
            return SolidColorBitmapSource.Create(source.Size, pixel, source, true);
        }

        // A source that already is a bitmap needs no buffer. When the cast fails, the empty ref is
        // disposed before a buffered instance is built.
        var existingRef = source.TryCastOrCreateRefUnsafe<IBitmap<TPixel>>();
        if (existingRef.HasRef)
        {
            return existingRef.DetachOrCreateRef();
        }

        existingRef.Dispose();
        return new BufferedBitmap<TPixel>(source, buffer, maxBufferHeightLog2, threadSafe);
    }

    private BufferedBitmap(
        IBitmapSource<TPixel> source,
        IBitmap<TPixel>? buffer,
        int? maxBufferHeightLog2,
        bool threadSafe)
        : this(source, buffer, maxBufferHeightLog2, source.GetPalette(), threadSafe)
    {
    }

    private BufferedBitmap(
        IBitmapSource<TPixel> source,
        IBitmap<TPixel>? buffer,
        int? maxBufferHeightLog2,
        IPalette? sourcePalette,
        bool threadSafe)
        : base(source.Size, source.Resolution, sourcePalette)
    {
        sourcePalette?.Dispose();

        if (maxBufferHeightLog2 is not null)
        {
            Validate.IsNotNegative(maxBufferHeightLog2.Value);
        }

        var sourceSize = Size;

        // A critical section is created only when threadSafe is set; otherwise sync stays null.
        this.sync = threadSafe ? new Win32CriticalSection() : null;
        this.source = source.CreateRefT();
        // The default of 7 caps the buffer at 1 << 7 = 128 rows, so a 1000-row source gets 128
        // rows and a 50-row source gets 50.
        this.maxBufferHeightLog2 = maxBufferHeightLog2 ?? 7;
        var maxBufferHeight = 1 << this.maxBufferHeightLog2;
        var bufferHeight = Math.Min(Size.Height, maxBufferHeight);

        this.buffer = buffer?.CreateRefT() ??
            BitmapAllocator.Allocate<TPixel>(
                new SizeInt32(source.Size.Width, bufferHeight),
                BitmapAllocationOptions.UnmanagedMemory);

        var actualBufferSize = this.buffer.Size;

        // A supplied buffer must match the source width exactly and have at least bufferHeight
        // rows; a taller buffer is accepted.
        if (actualBufferSize.Width != sourceSize.Width || actualBufferSize.Height < bufferHeight)
        {
            throw new ArgumentOutOfRangeException("buffer.Size");
        }

        this.bufferLock = this.buffer.TryCreateRef<IBitmapLock<TPixel>>() ?? this.buffer.Lock(BitmapLockOptions.ReadWrite);
        this.bufferRegion = this.bufferLock.AsRegionPtr();
        this.bufferTop = 0;
        this.bufferBottom = 0;
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        DisposableUtil.Free(ref this.buffer, disposing);
        DisposableUtil.Free(ref this.bufferLock, disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource<TPixel> Source => this.source;
}
