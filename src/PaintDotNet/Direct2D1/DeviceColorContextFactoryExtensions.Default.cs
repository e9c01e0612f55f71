using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D1;

public static partial class DeviceColorContextFactoryExtensions
{
    /// <summary>
    /// The device counterpart of the pixel format's default imaging color context (null when the
    /// format has none); the caller owns the result.
    /// </summary>
    private static IDeviceColorContext? TryCreateDefaultColorContextImpl(
        IDeviceColorContextFactory factory,
        in PixelFormat pixelFormat)
    {
        using IColorContext? imagingColorContext = ImagingFactory.Instance.TryCreateDefaultColorContext(in pixelFormat);
        IDeviceColorContext? deviceColorContext = imagingColorContext is null
            ? null
            : factory.CreateColorContext(imagingColorContext);
        VerifyMatchesImagingDefaultColorContext(deviceColorContext, in pixelFormat);
        return deviceColorContext;
    }
}
