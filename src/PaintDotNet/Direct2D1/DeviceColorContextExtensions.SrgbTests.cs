/*
 * Extension checks that recognize sRGB and scRGB device color contexts, each by either of two
 * color-space properties.
 */
namespace PaintDotNet.Direct2D1;

internal static unsafe partial class DeviceColorContextExtensions
{
    /// <summary>
    /// True when either property says sRGB; false only means that neither property matched.
    /// </summary>
    public static bool IsDefinitelySrgbColorContext(this IDeviceColorContext colorContext) =>
        colorContext.ColorSpace == DeviceColorSpace.Srgb ||
        colorContext.DxgiColorSpace == Dxgi.DxgiColorSpace.RgbFullGamma22NoneP709;

    public static bool IsDefinitelyScRgbColorContext(this IDeviceColorContext colorContext) =>
        colorContext.ColorSpace == DeviceColorSpace.ScRgb ||
        colorContext.DxgiColorSpace == Dxgi.DxgiColorSpace.RgbFullGamma10NoneP709;
}
