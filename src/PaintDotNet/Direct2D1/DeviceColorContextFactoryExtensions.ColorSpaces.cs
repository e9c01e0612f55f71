/*
 * Extension methods that build device color contexts from an EXIF color space or from an existing
 * device color context. They also build a linear-gamma copy of a context.
 * CreateLinearizedColorContextOrScRgb falls back to scRGB when that copy cannot be made.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D1;

public static partial class DeviceColorContextFactoryExtensions
{
    public static IDeviceColorContext CreateColorContext(this IDeviceColorContextFactory factory, ExifColorSpace colorSpace)
    {
        Validate.IsNotNull(factory);

        // Only sRGB and Adobe RGB are mapped; any other value throws.
        switch (colorSpace)
        {
            case ExifColorSpace.sRgb:
                return factory.CreateColorContext(DeviceColorSpace.sRGB);

            case ExifColorSpace.AdobeRgb:
                return ColorProfiles.AdobeRgb.CreateDeviceColorContext(factory);

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(colorSpace);
        }
    }

    public static IDeviceColorContext? TryCreateLinearizedColorContext(this IDeviceColorContextFactory factory, IDeviceColorContext baseColorContext)
    {
        Validate.IsNotNull(baseColorContext);

        // Simple profiles are linearized directly by copying the record with a linear gamma. Other
        // contexts go through a WIC color profile.
        if (baseColorContext.Type == DeviceColorContextType.Simple)
        {
            var baseSimpleColorProfile = baseColorContext.SimpleColorProfile;

            var linearSimpleColorProfile = baseSimpleColorProfile with
            {
                Gamma = SimpleColorProfileGamma.Linear
            };

            return factory.CreateColorContext(linearSimpleColorProfile);
        }
        else
        {
            // Both intermediate WIC contexts are disposed on return, after the device context has
            // been created from them. When TryLinearize returns null, null is returned.
            using var wicColorContext = ColorProfile.Create(baseColorContext);
            using var linearWicColorContext = wicColorContext.TryLinearize();
            return linearWicColorContext?.CreateDeviceColorContext(factory);
        }
    }

    public static IDeviceColorContext CreateLinearizedColorContextOrScRgb(this IDeviceColorContextFactory factory, IDeviceColorContext baseColorContext)
    {
        Validate.IsNotNull(factory);
        // When no linear copy can be made, scRGB, a linear color space, stands in, so the result
        // is never null.
        return TryCreateLinearizedColorContext(factory, baseColorContext) ?? factory.CreateColorContext(DeviceColorSpace.ScRGB);
    }
}
