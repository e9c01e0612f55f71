/*
 * Produces three-float pixels from four-float pixels. The source is wrapped in a
 * CopyPixelsBufferingSource, and each OnCopyPixels request is split into slices. The source and
 * destination spans of each slice go to Operators.Xyza128FloatToXyz96Float. The static constructor
 * guards the byte sizes that the span casts to Vector4 and Vector3 rely on.
 */
using System;
using System.Buffers;
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.Imaging;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class Xyza128FloatToXyz96FloatFormatConverter<TPixelXyza128F, TPixelXyz96F>
    : BitmapSourceBase<TPixelXyz96F>
    , IBitmapSourceTransform<TPixelXyza128F>
    where TPixelXyza128F : unmanaged, INaturalPixelInfo
    where TPixelXyz96F : unmanaged, INaturalPixelInfo
{
    private CopyPixelsBufferingSource<TPixelXyza128F> source;

    /// <summary>
    /// Runs once per closed generic type. A size mismatch makes that type unusable, and the error
    /// surfaces as a TypeInitializationException on first use.
    /// </summary>
    static unsafe Xyza128FloatToXyz96FloatFormatConverter()
    {
        if (sizeof(TPixelXyza128F) != 16)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelXyza128F).FullName} must be 16");
        }

        if (sizeof(TPixelXyz96F) != 12)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelXyz96F).FullName} must be 12");
        }
    }

    public static IBitmapSource<TPixelXyz96F> Create(IBitmapSource<TPixelXyza128F> source)
    {
        return new Xyza128FloatToXyz96FloatFormatConverter<TPixelXyza128F, TPixelXyz96F>(source);
    }

    private Xyza128FloatToXyz96FloatFormatConverter(IBitmapSource<TPixelXyza128F> source)
        : base(source.Size)
    {
        this.source = new CopyPixelsBufferingSource<TPixelXyza128F>(source);
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableExtensions.Dispose(ref this.source, disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource<TPixelXyza128F> Source => this.source.Source;

    /// <summary>
    /// Each pixel maps 16 source bytes to 12 destination bytes, so a 100-pixel slice reads 1,600
    /// bytes and writes 1,200.
    /// </summary>
    protected override void OnCopyPixels(RegionPtr<TPixelXyz96F> dst, Point2Int32 srcOffset)
    {
        foreach (var slice in this.source.EnumerateSlices<TPixelXyz96F>(
            dst,
            srcOffset,
            CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource))
        {
            Operators.Xyza128FloatToXyz96Float.Invoke(
                slice.Destination.Cast<Vector3>(),
                slice.Source.Cast<Vector4>());
        }
    }
}
