namespace PaintDotNet.Imaging;

/// <summary>
/// A bitmap source that blends Source over Destination with BlendMode; the untyped side of
/// <see cref="IBlendBitmapSource{TPixel}"/>.
/// </summary>
public interface IBlendBitmapSource
    : IBitmapSource
{
    IBitmapSource Destination { get; }

    IBitmapSource Source { get; }

    ColorBlendMode BlendMode { get; }
}
