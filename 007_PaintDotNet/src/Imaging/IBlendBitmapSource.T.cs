
namespace PaintDotNet.Imaging;

// Members as forwarded by IBlendBitmapSourceProxy_TPixel.Internal.cs.
public interface IBlendBitmapSource<TPixel>
    : IBlendBitmapSource, IBitmapSource
    where TPixel : unmanaged, INaturalPixelInfo
{
    IBitmapSource<TPixel> Destination { get; }

    IBitmapSource<TPixel> Source { get; }

    ColorBlendMode BlendMode { get; }
}
