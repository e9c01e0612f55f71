/*
 * Holds shared color contexts, each built from an EXIF color space or from profile bytes and
 * wrapped in a proxy that disposes the context it wraps. The Get and TryGet lookups map an EXIF or
 * device color space to one of these and return a new reference from CreateRef rather than the
 * shared instance, so callers dispose what they receive. Get throws for an unmapped value, while
 * TryGet returns false with a null context.
 */
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Imaging;

internal static class ColorContexts
{
    /// <summary>
    /// Each initializer runs once in the type initializer, so ImagingFactory.Instance must be
    /// usable on first access to this class.
    /// </summary>
    public static IColorContext Srgb { get; } =
        ImagingFactory.Instance.CreateColorContext(ExifColorSpace.Srgb).CreateProxy<IColorContext>(ObjectRefProxyOptions.DisposeOwner);

    public static IColorContext ScRgb { get; } =
        ImagingFactory.Instance.CreateColorContext(D2D1ColorProfileBytes.ScRgb).CreateProxy<IColorContext>(ObjectRefProxyOptions.DisposeOwner);

    public static IColorContext AdobeRgb { get; } =
        ImagingFactory.Instance.CreateColorContext(ExifColorSpace.AdobeRgb).CreateProxy<IColorContext>(ObjectRefProxyOptions.DisposeOwner);

    public static IColorContext CmykDefault { get; } =
        ImagingFactory.Instance.CreateColorContext(D2D1ColorProfileBytes.CmykDefault).CreateProxy<IColorContext>(ObjectRefProxyOptions.DisposeOwner);

    public static IColorContext Get(ExifColorSpace exifColorSpace)
    {
        // Only Srgb and AdobeRgb are mapped; any other EXIF value, such as one for an uncalibrated
        // space, throws.
        return exifColorSpace switch
        {
            ExifColorSpace.Srgb => Srgb.CreateRef(),
            ExifColorSpace.AdobeRgb => AdobeRgb.CreateRef(),
            _ => throw ExceptionUtil.InvalidEnumArgumentException(exifColorSpace, nameof(exifColorSpace))
        };
    }

    public static bool TryGet(ExifColorSpace exifColorSpace, [NotNullWhen(true)] out IColorContext? colorContext)
    {
        colorContext = exifColorSpace switch
        {
            ExifColorSpace.Srgb => Srgb.CreateRef(),
            ExifColorSpace.AdobeRgb => AdobeRgb.CreateRef(),
            _ => null
        };

        // False exactly when the switch fell through to null, matching the NotNullWhen contract.
        return colorContext is not null;
    }

    public static IColorContext Get(DeviceColorSpace deviceColorSpace)
    {
        // Device color spaces map only to Srgb and ScRgb; AdobeRgb and CmykDefault are never
        // returned from here.
        return deviceColorSpace switch
        {
            DeviceColorSpace.Srgb => Srgb.CreateRef(),
            DeviceColorSpace.ScRgb => ScRgb.CreateRef(),
            _ => throw ExceptionUtil.InvalidEnumArgumentException(deviceColorSpace, nameof(deviceColorSpace))
        };
    }

    public static bool TryGet(DeviceColorSpace deviceColorSpace, [NotNullWhen(true)] out IColorContext? colorContext)
    {
        colorContext = deviceColorSpace switch
        {
            DeviceColorSpace.Srgb => Srgb.CreateRef(),
            DeviceColorSpace.ScRgb => ScRgb.CreateRef(),
            _ => null
        };

        return colorContext is not null;
    }

    /// <summary>
    /// A second set built from ColorProfileBytes.Saucecontrol rather than D2D1ColorProfileBytes or
    /// EXIF values; these are read directly, with no lookup methods.
    /// </summary>
    public static class Saucecontrol
    {
        public static IColorContext Srgb { get; } =
            ImagingFactory.Instance.CreateColorContext(ColorProfileBytes.Saucecontrol.Srgb).CreateProxy<IColorContext>(ObjectRefProxyOptions.DisposeOwner);

        public static IColorContext ScRgb { get; } =
            ImagingFactory.Instance.CreateColorContext(ColorProfileBytes.Saucecontrol.ScRgb).CreateProxy<IColorContext>(ObjectRefProxyOptions.DisposeOwner);

        public static IColorContext ScRgbNoClamp { get; } =
            ImagingFactory.Instance.CreateColorContext(ColorProfileBytes.Saucecontrol.ScRgbNoClamp).CreateProxy<IColorContext>(ObjectRefProxyOptions.DisposeOwner);

        public static IColorContext Cgats001Compat { get; } =
            ImagingFactory.Instance.CreateColorContext(ColorProfileBytes.Saucecontrol.Cgats001Compat).CreateProxy<IColorContext>(ObjectRefProxyOptions.DisposeOwner);
    }
}
