/*
 * Passes four-float pixels through from a source while setting one channel, picked by a
 * ChannelIndex, to a constant. The input and output pixel types may differ but must both be 16
 * bytes. Create stores the index and value. OnCopyPixels hands each read-only source slice and its
 * destination to the SetChannel operator, treating each pixel as one Vector128<float>.
 */
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Imaging;

internal sealed partial class SetChannelToConstBitmapSource<TPixelXyzw128FIn, TPixelXyzw128FOut>
    : BitmapSourceBase<TPixelXyzw128FOut>,
      IBitmapSourceTransform<TPixelXyzw128FIn>
    where TPixelXyzw128FIn : unmanaged, INaturalPixelInfo
    where TPixelXyzw128FOut : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// Unsafe.BitCast throws when its two types differ in size. These casts exist only for that
    /// check: they make type initialization fail unless both pixel types match the 16-byte
    /// ColorRgba128Float.
    /// </summary>
    static SetChannelToConstBitmapSource()
    {
        ColorRgba128Float sanityIn = System.Runtime.CompilerServices.Unsafe.BitCast<TPixelXyzw128FIn, ColorRgba128Float>(default);
        ColorRgba128Float sanityOut = System.Runtime.CompilerServices.Unsafe.BitCast<TPixelXyzw128FOut, ColorRgba128Float>(default);
    }

    public static IBitmapSource<TPixelXyzw128FOut> Create(IBitmapSource<TPixelXyzw128FIn> source, ChannelIndex channelIndex, float channelValue)
    {
        return new SetChannelToConstBitmapSource<TPixelXyzw128FIn, TPixelXyzw128FOut>(source, channelIndex, channelValue);
    }

    private SetChannelToConstBitmapSource(IBitmapSource<TPixelXyzw128FIn> source, ChannelIndex channelIndex, float channelValue)
        : base(source.Size)
    {
        this.source = new(source);
        // The index and value are fixed for the life of the instance and apply to every pixel
        // copied.
        this.channelIndex = channelIndex;
        this.channelValue = channelValue;
    }

    protected override void Dispose(bool disposing)
    {
        DisposableExtensions.Dispose(ref source, disposing);

        base.Dispose(disposing);
    }

    public IBitmapSource<TPixelXyzw128FIn> Source => source.Source;

    protected override void OnCopyPixels(RegionPtr<TPixelXyzw128FOut> dst, Point2Int32 srcOffset)
    {
        foreach (var slice in source.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.ReadOnlySource | CopyPixelsBufferingOptions.LeftToRightProcessing))
        {
            // Reinterpreting both regions as Vector128<float> relies on the 16-byte size enforced
            // by the static constructor.
            Operators.SetChannel.Invoke(slice.Destination.Cast<Vector128<float>>(), slice.Source.Cast<Vector128<float>>(), channelIndex, channelValue);
        }
    }

    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) => CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
}
