/*
 * Maps each of the three target pixel formats to its Direct2D device format and to its imaging
 * pixel format; any other value throws.
 */
namespace PaintDotNet.Direct2D1
{
    internal static class TargetPixelFormatExtensions
    {
        /// <summary>
        /// Every supported target is paired with premultiplied alpha; Pbgra32 maps to the B8G8R8A8
        /// DXGI layout, matching its blue-first byte order.
        /// </summary>
        public static DevicePixelFormat ToDevicePixelFormat(this TargetPixelFormat value)
        {
            return value switch
            {
                TargetPixelFormat.Alpha8 => new DevicePixelFormat(Dxgi.DxgiFormat.DXGI_FORMAT_A8_UNORM, AlphaMode.Premultiplied),
                TargetPixelFormat.Pbgra32 => new DevicePixelFormat(Dxgi.DxgiFormat.DXGI_FORMAT_B8G8R8A8_UNORM, AlphaMode.Premultiplied),
                TargetPixelFormat.Prgba64 => new DevicePixelFormat(Dxgi.DxgiFormat.DXGI_FORMAT_R16G16B16A16_UNORM, AlphaMode.Premultiplied),
                _ => throw ExceptionUtil.InvalidEnumArgumentException(value, nameof(value)),
            };
        }

        /// <summary>
        /// Covers the same three cases as ToDevicePixelFormat; a format handled by only one of the
        /// two would convert one way and throw the other.
        /// </summary>
        public static Imaging.PixelFormat ToPixelFormat(this TargetPixelFormat value)
        {
            return value switch
            {
                TargetPixelFormat.Alpha8 => Imaging.PixelFormats.Alpha8,
                TargetPixelFormat.Pbgra32 => Imaging.PixelFormats.Pbgra32,
                TargetPixelFormat.Prgba64 => Imaging.PixelFormats.Prgba64,
                _ => throw ExceptionUtil.InvalidEnumArgumentException(value, nameof(value)),
            };
        }
    }
}
