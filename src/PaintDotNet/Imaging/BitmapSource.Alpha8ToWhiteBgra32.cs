/*
 * Presents an 8-bit alpha image as a 32-bit BGRA image in which every pixel is white and carries
 * the source alpha. A buffering wrapper hands out paired destination and source slices, and each
 * row is converted pixel by pixel into the destination.
 */
using System;
using System.Numerics;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class Alpha8ToWhiteBgra32FormatConverter
    : BitmapSourceBase<ColorBgra32>,
      IBitmapSourceTransform<ColorAlpha8>
{
    public static IBitmapSource<ColorBgra32> Create(IBitmapSource<ColorAlpha8> source)
    {
        return new Alpha8ToWhiteBgra32FormatConverter(source);
    }

    private Alpha8ToWhiteBgra32FormatConverter(IBitmapSource<ColorAlpha8> source)
        : base(source.Size)
    {
        // The wrapper is owned here and released in Dispose, and Source reads through it.
        this.source = new CopyPixelsBufferingSource<ColorAlpha8>(source);
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableExtensions.Dispose(ref this.source, disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource<ColorAlpha8> Source => this.source.Source;

    protected override unsafe void OnCopyPixels(
        RegionPtr<ColorBgra32> dst,
        Point2Int32 srcOffset)
    {
        var slices = this.source.EnumerateSlices<ColorBgra32>(
            dst,
            srcOffset,
            CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource);

        foreach (var slice in slices)
        {
            var rowEnumerator = RegionPtr.EnumerateRowsMultiple(slice.Destination, slice.Source);

            while (rowEnumerator.MoveNext())
            {
                var dstRow = rowEnumerator.Current1;
                var dstPtr = (uint*)dstRow.Ptr;
                var srcRow = rowEnumerator.Current2;
                var srcPtr = (byte*)srcRow.Ptr;

                // Each pixel is written as one uint with alpha in the top byte and B, G and R at
                // 255 on a little-endian layout, so alpha 0x80 shifted left by 24 and ORed with
                // 0x00FFFFFF gives 0x80FFFFFF.
                for (var i = 0; i < dstRow.Width; ++i)
                {
                    *dstPtr = 0x00FFFFFF | (uint)*srcPtr << 24;
                    ++dstPtr;
                    ++srcPtr;
                }
            }
        }
    }
}
