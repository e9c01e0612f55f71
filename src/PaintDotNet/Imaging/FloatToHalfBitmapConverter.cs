/*
 * Converts pixels with float channels into pixels with Half channels. Create picks one of three
 * paths. When converting ColorPrgba128Float to ColorPrgba64Half over a straight-to-premultiplied
 * float converter, it skips that converter and reads its straight source, premultiplying in the
 * same pass that narrows to Half. Solid-colour sources become solid-colour sources holding the
 * converted colour. Everything else gets a plain per-channel conversion. OnCopyPixels reads source
 * slices through a CopyPixelsBufferingSource and converts each slice in bulk.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class FloatToHalfBitmapConverter<TPixelFloat, TPixelHalf>
    : BitmapSourceBase<TPixelHalf>, IBitmapSourceTransform<TPixelFloat>
    where TPixelFloat : unmanaged, INaturalPixelInfo
    where TPixelHalf : unmanaged, INaturalPixelInfo
{
    public static IBitmapSource<TPixelHalf> Create(IBitmapSource<TPixelFloat> source)
    {
        var asRef1 = source.GetInnermostRef();

        if (typeof(TPixelFloat) == typeof(ColorPrgba128Float) &&
            typeof(TPixelHalf) == typeof(ColorPrgba64Half) &&
            asRef1 is Xyza128FloatToPxyza128FloatFormatConverter<ColorRgba128Float, ColorPrgba128Float> convertFormat)
        {
            // The converter's own input is straight-alpha ColorRgba128Float, and it is used
            // instead of the premultiplied source so that premultiplication and narrowing share
            // one pass.
            var convertFormatSource = convertFormat.Source;
            if (convertFormatSource.IsSolidColorBitmapSource(out ColorRgba128Float sourceColor))
            {
                // Premultiplication happens in float before the cast to Half. BitCast then only
                // relabels the generic type, since on this path TPixelHalf is ColorPrgba64Half.
                TPixelHalf solidColor = Unsafe.BitCast<ColorPrgba64Half, TPixelHalf>((ColorPrgba64Half)sourceColor.ToPremultiplied());

                return SolidColorBitmapSource.Create(
                    source.Size,
                    solidColor,
                    convertFormatSource,
                    false);
            }
            else
            {
                // The float type argument becomes ColorRgba128Float to match the unwrapped
                // straight-alpha source, and premultiply is true so OnCopyPixels premultiplies
                // before converting.
                return new FloatToHalfBitmapConverter<ColorRgba128Float, TPixelHalf>(
                    convertFormat.Source,
                    true);
            }
        }
        else if (source.IsSolidColorBitmapSource(out TPixelFloat color))
        {
            TPixelHalf solidColor = default;
            // Single-pixel spans are reinterpreted as spans of channels, so the same bulk operator
            // that converts whole slices converts this one colour.
            Operators.FloatToHalf.Invoke(
                Span.Create(ref solidColor, 1).Cast<TPixelHalf, Half>(),
                ReadOnlySpan.Create(ref color, 1).Cast<TPixelFloat, float>());

            return SolidColorBitmapSource.Create(
                source.Size,
                solidColor,
                source,
                false);
        }
        else
        {
            return new FloatToHalfBitmapConverter<TPixelFloat, TPixelHalf>(
                source,
                false);
        }
    }

    private FloatToHalfBitmapConverter(
        IBitmapSource<TPixelFloat> source,
        bool premultiply)
        : base(source.Size)
    {
        this.source = new CopyPixelsBufferingSource<TPixelFloat>(source);
        this.Premultiply = premultiply;
    }

    protected override void Dispose(bool disposing)
    {
        DisposableExtensions.Dispose(ref source, disposing);

        base.Dispose(disposing);
    }

    public IBitmapSource<TPixelFloat> Source => source.Source;

    protected override void OnCopyPixels(
        RegionPtr<TPixelHalf> dst,
        Point2Int32 srcOffset)
    {
        if (Premultiply)
        {
            // ReadOnlySource is left out here because the slice's source buffer is premultiplied
            // in place before conversion.
            using var e = source
                .EnumerateSlices<TPixelHalf>(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing)
                .GetEnumerator();

            while (e.MoveNext())
            {
                var slice = e.Current;
                // Input and output are the same span: each pixel, read as one Vector128 of four
                // floats, is overwritten with its premultiplied form.
                Operators.Xyza128FloatToPxyza128Float.Invoke(
                    slice.Source.Cast<Vector128<float>>(),
                    slice.Source.Cast<Vector128<float>>());

                Operators.FloatToHalf.Invoke(
                    slice.Destination.Cast<Half>(),
                    slice.Source.Cast<float>());
            }
        }
        else
        {
            // The source buffer is only read on this path, so it can be marked read-only.
            using var e = source
                .EnumerateSlices<TPixelHalf>(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource)
                .GetEnumerator();

            while (e.MoveNext())
            {
                var slice = e.Current;
                Operators.FloatToHalf.Invoke(
                    slice.Destination.Cast<Half>(),
                    slice.Source.Cast<float>());
            }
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
