/*
 * Turns a KnownColorSpace value into an IColorContext. Srgb and AdobeRgb are built by the factory
 * from the matching ExifColorSpace, and the other four come from ColorProfiles. Marking the method
 * obsolete with true makes any call to it a compile error.
 */
using System;
using System.ComponentModel;

namespace PaintDotNet.Imaging;

public static class ImagingFactoryExtensions
{
    [Obsolete("This extension method was moved to another assembly", true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static IColorContext CreateColorContext(
        IImagingFactory factory,
        KnownColorSpace colorSpace)
    {
        switch (colorSpace)
        {
            case KnownColorSpace.Srgb:
                return factory.CreateColorContext(ExifColorSpace.Srgb);

            case KnownColorSpace.ScRgb:
                return ColorProfiles.ScRgb.GetColorContext();

            case KnownColorSpace.AdobeRgb:
                return factory.CreateColorContext(ExifColorSpace.AdobeRgb);

            case KnownColorSpace.DisplayP3:
                return ColorProfiles.DisplayP3.GetColorContext();

            case KnownColorSpace.ProPhotoRgb:
                return ColorProfiles.ProPhotoRgb.GetColorContext();

            case KnownColorSpace.Rec2020:
                return ColorProfiles.Rec2020.GetColorContext();

            // Any other value, including an undefined cast, throws instead of returning null.
            default:
                throw ExceptionUtil.InvalidEnumArgumentException(colorSpace, nameof(colorSpace));
        }
    }
}
