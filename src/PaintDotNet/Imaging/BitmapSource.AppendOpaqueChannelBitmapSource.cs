/*
 * Wraps a source in a buffering source so its pixels can be served in an output format exactly one
 * channel wider than the input. The static constructor checks the size relation once per closed
 * generic type, before any Create call or instance for that type can run.
 */
using System;
using System.Numerics;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class AppendOpaqueChannelFormatConverter<TPixelIn, TPixelOut, TChannel>
    : BitmapSourceBase<TPixelOut>,
      IBitmapSourceTransform<TPixelIn>
    where TPixelIn : unmanaged, INaturalPixelInfo
    where TPixelOut : unmanaged, INaturalPixelInfo
    where TChannel : unmanaged, IBinaryInteger<TChannel>, IUnsignedNumber<TChannel>, IMinMaxValue<TChannel>
{
    static unsafe AppendOpaqueChannelFormatConverter()
    {
        // A 3-byte input with a 1-byte channel passes here and then needs a 4-byte output. A
        // failed check throws, which surfaces as a TypeInitializationException on first use of the
        // type.
        if (sizeof(TPixelIn) % sizeof(TChannel) != 0)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelIn).FullName} must be a multiple of the size of {typeof(TChannel).FullName}");
        }

        if (sizeof(TPixelOut) != sizeof(TPixelIn) + sizeof(TChannel))
        {
            throw new InternalErrorException($"The size of {typeof(TPixelOut).FullName} must be exactly one channel larger than {typeof(TPixelIn).FullName}");
        }
    }

    public static IBitmapSource<TPixelOut> Create(
        IBitmapSource<TPixelIn> source)
    {
        return new AppendOpaqueChannelFormatConverter<TPixelIn, TPixelOut, TChannel>(source);
    }

    private AppendOpaqueChannelFormatConverter(IBitmapSource<TPixelIn> source)
        : base(source.Size)
    {
        this.source = new CopyPixelsBufferingSource<TPixelIn>(source);
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableExtensions.Dispose(ref this.source, disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource<TPixelIn> Source => this.source.Source;
}
