/*
 * Adds a fourth float channel to three-float pixels for a source of equal size. OnCopyPixels draws
 * paired slices from a CopyPixelsBufferingSource around the given source and converts source
 * Vector3 values into destination Vector4 values. The static constructor only checks sizes and
 * never uses the values it casts.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed unsafe class Xyz96FloatToXyza128FloatFormatConverter<TPixelXyz96F, TPixelXyza128F>
    : BitmapSourceBase<TPixelXyza128F>, IBitmapSourceTransform<TPixelXyz96F>
    where TPixelXyz96F : unmanaged, INaturalPixelInfo
    where TPixelXyza128F : unmanaged, INaturalPixelInfo
{
    private CopyPixelsBufferingSource<TPixelXyz96F> source;

    static Xyz96FloatToXyza128FloatFormatConverter()
    {
        // Unsafe.BitCast throws when its two types differ in size, so these casts of default
        // values assert that each pixel type has the same size as its color type.
        Unsafe.BitCast<TPixelXyz96F, ColorRgb96Float>(default);
        Unsafe.BitCast<TPixelXyza128F, ColorRgba128Float>(default);
    }

    public static IBitmapSource<TPixelXyza128F> Create(IBitmapSource<TPixelXyz96F> source)
    {
        IBitmapSource<TPixelXyza128F> converter =
            new Xyz96FloatToXyza128FloatFormatConverter<TPixelXyz96F, TPixelXyza128F>(source);

        return converter;
    }

    private Xyz96FloatToXyza128FloatFormatConverter(IBitmapSource<TPixelXyz96F> source)
        : base(source.Size)
    {
        this.source = new CopyPixelsBufferingSource<TPixelXyz96F>(source);
    }

    protected override void Dispose(bool disposing)
    {
        source.Dispose(disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource<TPixelXyz96F> Source => source.Source;

    protected override void OnCopyPixels(RegionPtr<TPixelXyza128F> dst, Point2Int32 srcOffset)
    {
        foreach (CopyPixelsBufferingSlice<TPixelXyz96F, TPixelXyza128F> slice
            in source.EnumerateSlices<TPixelXyza128F>(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource))
        {
            // Source channels are read three floats at a time as Vector3 and written four floats
            // at a time as Vector4.
            Operators.Xyz96FloatToXyza128Float.Invoke(slice.Destination.Cast<Vector4>(), slice.Source.Cast<Vector3>());
        }
    }
}
