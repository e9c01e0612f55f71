/*
 * Helpers for device color contexts: recreating one through a factory according to its kind,
 * converting it to an imaging color context, and testing whether it is sRGB or scRGB. The two
 * tests go from cheapest to most costly: the color space enums, then the profile-bytes hash
 * against known profiles, then parsing the profile bytes.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.IO;

namespace PaintDotNet.Direct2D1;

internal static partial class DeviceColorContextExtensions
{
    public static IDeviceColorContext Clone(this IDeviceColorContext colorContext, IDeviceColorContextFactory factory)
    {
        // Each kind is recreated from the data that defines it; any other Type value throws
        // InternalErrorException wrapping an invalid-enum exception.
        switch (colorContext.Type)
        {
            case DeviceColorContextType.Dxgi:
                return factory.CreateColorContext(colorContext.DxgiColorSpace);

            case DeviceColorContextType.Profile:
                if (colorContext.ColorSpace != DeviceColorSpace.Invalid)
                {
                    // Obtain a context specifically for the same profile as the original,
                    // rather than coalescing srgb/scrgb
                    return factory.CreateColorContext(colorContext.ColorSpace);
                }
                else
                {
                    // With no known color space, the context is rebuilt from its raw profile
                    // bytes.
                    return factory.CreateColorContext(colorContext.GetProfileBytes().Span);
                }

            case DeviceColorContextType.Simple:
                return factory.CreateColorContext(colorContext.SimpleColorProfile);

            default:
                throw new InternalErrorException(
                    ExceptionUtil.InvalidEnumArgumentException(colorContext.Type, "colorContext.Type"));
        }
    }

    public static IColorContext ToColorContext(this IDeviceColorContext deviceColorContext)
    {
        return ImagingFactory.Instance.CreateColorContext(deviceColorContext);
    }

    public static bool IsDefinitelySrgb(this IDeviceColorContext colorContext)
    {
        if (colorContext.ColorSpace == DeviceColorSpace.Srgb ||
            colorContext.DxgiColorSpace == DxgiColorSpace.srgb)
        {
            return true;
        }

        // Compared against the hashes of the sRGB profiles listed here; a null hash skips straight
        // to parsing.
        if (colorContext.ProfileBytesBigHash is { } bigHash
            && (bigHash == ColorProfiles.Srgb.ProfileBytesBigHash
                || bigHash == ColorProfiles.Saucecontrol.Srgb.ProfileBytesBigHash))
        {
            return true;
        }

        var profileBytes = colorContext.GetProfileBytes();

        using var colorProfile = ColorProfile.TryCreate(profileBytes.Span);
        // TryCreate can yield null, and comparing to true turns that case into false.
        return colorProfile?.IsDefinitelySrgb() == true;
    }

    public static bool IsDefinitelyScRgb(this IDeviceColorContext colorContext)
    {
        if (colorContext.ColorSpace == DeviceColorSpace.ScRgb ||
            colorContext.DxgiColorSpace == DxgiColorSpace.scrgb)
        {
            return true;
        }

        // Same as the sRGB check, using the scRGB hashes, including the no-clamp variant.
        if (colorContext.ProfileBytesBigHash is { } bigHash
            && (bigHash == ColorProfiles.ScRgb.ProfileBytesBigHash
                || bigHash == ColorProfiles.Saucecontrol.ScRgb.ProfileBytesBigHash
                || bigHash == ColorProfiles.Saucecontrol.ScRgbNoClamp.ProfileBytesBigHash))
        {
            return true;
        }

        var profileBytes = colorContext.GetProfileBytes();

        using var colorProfile = ColorProfile.TryCreate(profileBytes.Span);
        return colorProfile?.IsDefinitelyScRgb() == true;
    }
}
