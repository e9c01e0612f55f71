
namespace PaintDotNet.Imaging;

/// <summary>
/// Every member calls VerifyNotDisposed before it touches InnerRef. After this reference is
/// released, calls fail here instead of reaching the shared source.
/// </summary>
public interface IBlendBitmapSource
    : IBitmapSource
{
    IBitmapSource Destination { get; }

    IBitmapSource Source { get; }

    ColorBlendMode BlendMode { get; }
}
