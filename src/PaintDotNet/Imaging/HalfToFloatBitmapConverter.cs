/*
 * Widens pixels with Half channels into pixels with float channels, converting channel by channel.
 * A solid-colour source is converted once and returned as a solid-colour source of the same size.
 * Otherwise, OnCopyPixels reads source slices through a CopyPixelsBufferingSource and runs the
 * bulk Half-to-float operator over each slice.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class HalfToFloatBitmapConverter<TPixelHalf, TPixelFloat>
    : BitmapSourceBase<TPixelFloat>, IBitmapSourceTransform<TPixelHalf>
    where TPixelHalf : unmanaged, INaturalPixelInfo
    where TPixelFloat : unmanaged, INaturalPixelInfo
{
    public static IBitmapSource<TPixelFloat> Create(IBitmapSource<TPixelHalf> source)
    {
        if (source.IsSolidColorBitmapSource(out TPixelHalf halfColor))
        {
            TPixelFloat floatColor = default;
            // Single-pixel spans are reinterpreted as channel spans so the bulk operator used for
            // slices also converts this single colour.
            Operators.HalfToFloat.Invoke(
                Span.Create(ref floatColor, 1).Cast<TPixelFloat, float>(),
                ReadOnlySpan.Create(ref halfColor, 1).Cast<TPixelHalf, Half>());

            return SolidColorBitmapSource.Create(
                source.Size,
                floatColor,
                source,
                false);
        }
        else
        {
            return new HalfToFloatBitmapConverter<TPixelHalf, TPixelFloat>(source);
        }
    }

    private HalfToFloatBitmapConverter(IBitmapSource<TPixelHalf> source)
        : base(source.Size)
    {
        this.source = new CopyPixelsBufferingSource<TPixelHalf>(source);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableExtensions.Dispose(ref source, disposing);

        base.Dispose(disposing);
    }

    public IBitmapSource<TPixelHalf> Source => source.Source;

    protected override void OnCopyPixels(
        RegionPtr<TPixelFloat> dst,
        Point2Int32 srcOffset)
    {
        // The source buffer is only read, never modified, so ReadOnlySource can be requested.
        using var e = source
            .EnumerateSlices<TPixelFloat>(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource)
            .GetEnumerator();

        while (e.MoveNext())
        {
            var slice = e.Current;

            // Both slices are reinterpreted as flat channel spans, so the conversion pairs
            // channels by position without regard to pixel boundaries.
            Operators.HalfToFloat.Invoke(
                slice.Destination.Cast<float>(),
                slice.Source.Cast<Half>());
        }
    }

    unsafe void IBitmapSource.CopyPixels(
        void* pBuffer,
        int bufferStride,
        uint bufferSize,
        in RectInt32? srcRect) => this.CopyPixels(
            pBuffer,
            bufferStride,
            bufferSize,
            in srcRect);
}
