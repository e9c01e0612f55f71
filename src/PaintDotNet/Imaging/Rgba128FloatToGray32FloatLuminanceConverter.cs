/*
 * Turns four-float RGBA pixels into one-float gray pixels holding a weighted sum of red, green and
 * blue. The weights are the Rec. 709 luminance coefficients and add up to 1. Alpha has weight 0,
 * so it is dropped. Pixels are read through a wrapper that yields read-only source slices, one dot
 * product per pixel.
 */
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;

namespace PaintDotNet.Imaging;

internal sealed partial class Rgba128FloatToGray32FloatLuminanceConverter
    : BitmapSourceBase<ColorGray32Float>,
      IBitmapSourceTransform<ColorRgba128Float>
{
    static Rgba128FloatToGray32FloatLuminanceConverter()
    {
        // For example, (0.5, 0.5, 0.5, a) gives 0.5, and pure red (1, 0, 0, a) gives 0.2126
        // whatever a is.
        LuminanceWeights = new Vector4(0.2126f, 0.7152f, 0.0722f, 0f);
    }

    public static IBitmapSource<ColorGray32Float> Create(IBitmapSource<ColorRgba128Float> source)
    {
        return new Rgba128FloatToGray32FloatLuminanceConverter(source);
    }

    private Rgba128FloatToGray32FloatLuminanceConverter(IBitmapSource<ColorRgba128Float> source)
        : base(source.Size)
    {
        this.source = new(source);

        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableExtensions.Dispose(ref source, disposing);

        base.Dispose(disposing);
    }

    public IBitmapSource<ColorRgba128Float> Source => source.Source;

    protected override unsafe void OnCopyPixels(RegionPtr<ColorGray32Float> dst, Point2Int32 srcOffset)
    {
        // Copied to a local once per call instead of reading the static field for every pixel.
        Vector4 luminanceWeights = LuminanceWeights;

        foreach (var slice in source.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.ReadOnlySource | CopyPixelsBufferingOptions.LeftToRightProcessing))
        {
            foreach (var (dstRow, srcRow) in RegionPtr.EnumerateRowsMultiple(slice.Destination, slice.Source))
            {
                float* pDstGray = (float*)dstRow.Ptr;
                // Each source pixel is read as a Vector4 of R, G, B, A, which lines up with the
                // weight order.
                Vector4* pSrcPixel = (Vector4*)srcRow.Ptr;

                // Results are not clamped, so values outside 0 to 1 in the source carry through to
                // the gray output.
                for (int x = 0; x < dstRow.Width; ++x)
                {
                    *pDstGray = Vector4.Dot(*pSrcPixel, luminanceWeights);

                    // The gray pointer moves 4 bytes and the source pointer 16 bytes per pixel,
                    // keeping the two rows aligned pixel for pixel.
                    ++pDstGray;
                    ++pSrcPixel;
                }
            }
        }
    }

    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) => CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
}
