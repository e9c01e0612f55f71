/*
 * Produces each output pixel by copying all but the last channel of the matching input pixel,
 * walking both rows channel by channel through raw pointers. The static constructor checks once
 * for each type combination that the sizes line up, so OnCopyPixels can count on exactly one extra
 * channel per input pixel. The source is read through a wrapper that yields read-only source
 * slices paired with destination buffers. Dispose releases that wrapper.
 */
using PaintDotNet.Memory;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Imaging;

/// <summary>
/// Does pixel format conversion by removing the last channel from one
/// pixel type.
/// </summary>
internal sealed partial class RemoveLastChannelFormatConverter<TPixelIn, TPixelOut, TChannel> : BitmapSourceBase<TPixelOut>, IBitmapSourceTransform<TPixelIn>
    where TPixelIn : unmanaged, INaturalPixelInfo
    where TPixelOut : unmanaged, INaturalPixelInfo
    where TChannel : unmanaged
{
    static unsafe RemoveLastChannelFormatConverter()
    {
        // Output pixels must hold a whole number of channels; for example, a 12-byte pixel of
        // 4-byte floats holds 3.
        if (sizeof(TPixelOut) % sizeof(TChannel) != 0)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelOut).FullName} must be a multiple of the size of {typeof(TChannel).FullName}");
        }

        // The input must be exactly one channel wider, as in 16 = 12 + 4. A failure here surfaces
        // as a TypeInitializationException on first use of the type.
        if (sizeof(TPixelIn) != sizeof(TPixelOut) + sizeof(TChannel))
        {
            throw new InternalErrorException($"The size of {typeof(TPixelIn).FullName} must be exactly one channel larger than {typeof(TPixelOut).FullName}");
        }
    }

    public static IBitmapSource<TPixelOut> Create(IBitmapSource<TPixelIn> source)
    {
        return new RemoveLastChannelFormatConverter<TPixelIn, TPixelOut, TChannel>(source);
    }

    private RemoveLastChannelFormatConverter(IBitmapSource<TPixelIn> source)
        : base(source.Size)
    {
        this.source = new(source);

        // Finalization is suppressed here, so releasing the source depends on Dispose being
        // called.
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableExtensions.Dispose(ref source, disposing);

        base.Dispose(disposing);
    }

    public IBitmapSource<TPixelIn> Source => source.Source;

    protected override unsafe void OnCopyPixels(RegionPtr<TPixelOut> dst, Point2Int32 srcOffset)
    {
        // With 12-byte output pixels and 4-byte channels this is 3, so each input pixel spans 4
        // channels.
        int channelCount = sizeof(TPixelOut) / sizeof(TChannel);

        foreach (var processSlice in this.source.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.ReadOnlySource | CopyPixelsBufferingOptions.LeftToRightProcessing))
        {
            // Readonly buffer + temporary output/destination buffer
            var tempDst = processSlice.Destination;
            var tempSrc = processSlice.Source;

            // Destination and source rows are stepped together, so each pair covers the same row
            // of the slice.
            foreach (var (tempDstRow, tempSrcRow) in RegionPtr.EnumerateRowsMultiple(tempDst, tempSrc))
            {
                TChannel* pDstCh = (TChannel*)tempDstRow.Ptr;
                TChannel* pSrcCh = (TChannel*)tempSrcRow.Ptr;

                // With 3 channels, pixel x reads source channels 4x to 4x+2 and writes destination
                // channels 3x to 3x+2; source channel 4x+3 is never read.
                for (int x = 0; x < tempDstRow.Width; ++x)
                {
                    for (int c = 0; c < channelCount; ++c)
                    {
                        pDstCh[c] = pSrcCh[c];
                    }

                    // Skip one channel (i.e. the opacity)
                    pSrcCh += channelCount + 1;
                    pDstCh += channelCount;
                }
            }
        }
    }

    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        => CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
}
