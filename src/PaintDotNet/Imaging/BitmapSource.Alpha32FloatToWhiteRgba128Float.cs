/*
 * Presents a single-channel float alpha image as an RGBA float image in which every pixel is white
 * and carries the source alpha. Pixel reads go through a buffering wrapper around the source,
 * which yields matching destination and source slices; each slice is walked row by row, and each
 * pixel is written into the destination.
 */
using System;
using System.Numerics;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class Alpha32FloatToWhiteRgba128FloatFormatConverter
    : BitmapSourceBase<ColorRgba128Float>,
      IBitmapSourceTransform<ColorAlpha32Float>
{
    public static IBitmapSource<ColorRgba128Float> Create(
        IBitmapSource<ColorAlpha32Float> source)
    {
        return new Alpha32FloatToWhiteRgba128FloatFormatConverter(source);
    }

    private Alpha32FloatToWhiteRgba128FloatFormatConverter(IBitmapSource<ColorAlpha32Float> source)
        : base(source.Size)
    {
        // The wrapper is owned here and disposed in Dispose; Source reaches through it to the
        // wrapped source.
        this.source = new CopyPixelsBufferingSource<ColorAlpha32Float>(source);
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableExtensions.Dispose(ref this.source, disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource<ColorAlpha32Float> Source => this.source.Source;

    protected override unsafe void OnCopyPixels(
        RegionPtr<ColorRgba128Float> dst,
        Point2Int32 srcOffset)
    {
        var slices = this.source.EnumerateSlices<ColorRgba128Float>(
            dst,
            srcOffset,
            CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource);

        foreach (var slice in slices)
        {
            var rowEnumerator = RegionPtr.EnumerateRowsMultiple(slice.Destination, slice.Source);

            while (rowEnumerator.MoveNext())
            {
                var dstRow = rowEnumerator.Current1;
                var dstPtr = (Vector4*)dstRow.Ptr;
                var srcRow = rowEnumerator.Current2;
                var srcPtr = (float*)srcRow.Ptr;

                // Each float alpha a becomes (1, 1, 1, a), so 0.25 gives (1, 1, 1, 0.25); both
                // pointers advance one pixel per step.
                for (var i = 0; i < dstRow.Width; ++i)
                {
                    *dstPtr = Vector4.One with { W = *srcPtr };
                    ++dstPtr;
                    ++srcPtr;
                }
            }
        }
    }
}
