/*
 * Feeds a pixel processor from typed pointer regions. Contiguous regions go through in one call,
 * and other regions go row by row; each extent is then passed on as raw byte pointers with its
 * buffer size.
 */
using System;
using PhotoSauce.MagicScaler.Experimental;

namespace PaintDotNet.Imaging;

internal static class PixelProcessorExtensions
{
    public static void Process<TInput, TOutput>(this IPixelProcessor processor, RegionPtr<TInput> input, RegionPtr<TOutput> output)
        where TInput : unmanaged
        where TOutput : unmanaged
    {
        // When both regions have no gaps between rows, one call covers all of the pixels.
        if (input.IsContiguous && output.IsContiguous)
        {
            processor.Process(input.ContiguousExtent, output.ContiguousExtent);
        }
        else
        {
            // Pairs input and output rows so each call gets one matching row from each region; the
            // regions should have the same number of rows.
            var regionPtrEnumerator = input.EnumerateRowsMultiple(output);

            while (regionPtrEnumerator.MoveNext())
            {
                processor.Process(regionPtrEnumerator.Current1.Extent, regionPtrEnumerator.Current2.Extent);
            }
        }
    }

    public static unsafe void Process<TInput, TOutput>(this IPixelProcessor processor, ExtentPtr<TInput> input, ExtentPtr<TOutput> output)
        where TInput : unmanaged
        where TOutput : unmanaged
    {
        // Any overflowing integer conversion in the arguments throws OverflowException instead of
        // wrapping.
        checked
        {
            processor.Process(
                (byte*)input.Ptr,
                input.BufferSize,
                (byte*)output.Ptr,
                output.BufferSize);
        }
    }
}
