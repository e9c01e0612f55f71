/*
 * Declares a device image that shows an image source under fixed transform properties.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("7f1f79e5-2796-416c-8f55-700f911445e5")]
    public interface ITransformedImageSource
        : IDeviceImage
    {
        IImageSource Source { get; }

        TransformedImageSourceProperties Properties { get; }
    }
}
