/*
 * Builds the ICC profile bytes and a hash for sRGB, scRGB, AdobeRGB and a default CMYK profile,
 * and tells whether a given profile or color context matches one of them. CreateProfiles gets the
 * RGB profiles through a Direct2D device context on a 1x1 WIC bitmap and gets the CMYK profile
 * from WIC's CMYK32 pixel format. Each of the two groups falls back to built-in byte arrays on its
 * own when its path fails. The static field profiles holds the result, so the first use of any
 * member runs the whole creation. Matching compares exact bytes, not hashes.
 */
using System;
using System.Runtime.InteropServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D1;

internal static class D2D1ColorProfileBytes
{
    /// <summary>
    /// Two separate try blocks mean the RGB profiles can come from Direct2D while the CMYK one is
    /// built in, or the other way round.
    /// </summary>
    private static ProfilesData CreateProfiles()
    {
        using var _ = Systrace.BeginEvent("D2D1ColorProfileBytes::CreateProfiles");

        byte[] srgbProfileBytes;
        byte[] scRgbProfileBytes;
        byte[] adobeRgbProfileBytes;
        try
        {
            using IBitmap bitmap = WIC.ImagingFactory.CreateBitmap(1, 1, PixelFormats.Pbgra32);
            using IDirect2DFactory d2dFactory = D2D1.CreateFactory7(FactoryType.SingleThreaded, new FactoryOptions(DebugLevel.None));

            IDeviceContext createdDeviceContext;
            try
            {
                createdDeviceContext = d2dFactory.CreateBitmapDeviceContext(bitmap);
            }
            catch (DxgiUnsupportedException ex)
            {
                // Rethrowing as NotImplementedException sends this case to the outer catch, which
                // takes only that type; any other exception escapes and fails type initialization.
                throw new NotImplementedException(ex.Message, ex);
            }

            using IDeviceContext d2dDeviceContext = createdDeviceContext;

            using IDeviceColorContext srgb= d2dDeviceContext.CreateColorContext(DeviceColorSpace.Srgb);
            using IDeviceColorContext scRgb= d2dDeviceContext.CreateColorContext(DeviceColorSpace.ScRgb);
            using IColorContext adobeRgb = WIC.ImagingFactory.CreateColorContext(ExifColorSpace.AdobeRgb);
            using IDeviceColorContext adobeRgbConverted = d2dDeviceContext.CreateColorContext(adobeRgb);

            // Arrays are taken here, before the color contexts are disposed at the end of the try
            // block.
            srgbProfileBytes = srgb.GetProfileBytes().ToArray();
            scRgbProfileBytes = scRgb.GetProfileBytes().ToArray();
            adobeRgbProfileBytes = adobeRgbConverted.GetProfileBytes().ToArray();
        }
        catch (NotImplementedException)
        {
            // The device can't create color contexts this way, so fall back to the built-in profiles.
            srgbProfileBytes = ColorProfileBytes.Saucecontrol.Srgb;
            scRgbProfileBytes = ColorProfileBytes.Saucecontrol.ScRgb;
            adobeRgbProfileBytes = ColorProfileBytes.Saucecontrol.AdobeRgb;
        }

        byte[] cmykDefaultProfileBytes;
        // Any non-critical failure falls back to the built-in CMYK profile; critical exceptions
        // still propagate.
        try
        {
            using IImagingComponentInfo componentInfo = WIC.ImagingFactory.CreateComponentInfo(PixelFormats.Cmyk32);
            using IPixelFormatInfo pixelFormatInfo = componentInfo.CreateRef<IPixelFormatInfo>();
            // The CMYK32 format's own color context supplies the default CMYK profile; a null
            // context is turned into an exception so it takes the same fallback.
            IColorContext? defaultCmykColorContext = pixelFormatInfo.ColorContext;

            if (defaultCmykColorContext is null)
            {
                throw new NotImplementedException("CMYK32's ColorContext is null");
            }

            cmykDefaultProfileBytes = defaultCmykColorContext.GetProfileBytes().ToArray();
        }
        catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
        {
            // Fall back to the built-in CMYK profile if the above fails.
            cmykDefaultProfileBytes = ColorProfileBytes.Saucecontrol.Cgats001Compat;
        }

        // Each hash is computed from the final bytes, whichever source they came from.
        return new ProfilesData(
            srgbProfileBytes, ColorProfileHelpers.CreateLogicalBigHash(srgbProfileBytes),
            scRgbProfileBytes, ColorProfileHelpers.CreateLogicalBigHash(scRgbProfileBytes),
            adobeRgbProfileBytes, ColorProfileHelpers.CreateLogicalBigHash(adobeRgbProfileBytes),
            cmykDefaultProfileBytes, ColorProfileHelpers.CreateLogicalBigHash(cmykDefaultProfileBytes));
    }

    /// <summary>
    /// CreateProfiles runs once, before the first use of any member; an exception escaping it
    /// leaves the whole type unusable.
    /// </summary>
    private static readonly ProfilesData profiles = CreateProfiles();

    public static byte[] Srgb => profiles.Srgb;
    public static ColorProfileBigHash SrgbBigHash => profiles.SrgbBigHash;

    public static byte[] ScRgb => profiles.ScRgb;
    public static ColorProfileBigHash ScRgbBigHash => profiles.ScRgbBigHash;

    public static byte[] AdobeRgb => profiles.AdobeRgb;
    public static ColorProfileBigHash AdobeRgbBigHash => profiles.AdobeRgbBigHash;

    public static byte[] CmykDefault => profiles.CmykDefault;
    public static ColorProfileBigHash CmykDefaultBigHash => profiles.CmykDefaultBigHash;

    /// <summary>
    /// sRGB is checked before AdobeRGB; scRGB, CMYK or any unknown profile yields null.
    /// </summary>
    public static ExifColorSpace? GetExifColorSpace(ReadOnlySpan<byte> profileBytes)
    {
        if (IsSrgbProfile(profileBytes))
        {
            return ExifColorSpace.Srgb;
        }
        else if (IsAdobeRgbProfile(profileBytes))
        {
            return ExifColorSpace.AdobeRgb;
        }
        else
        {
            return null;
        }
    }

    public static ExifColorSpace? GetExifColorSpace(IColorContext colorContext)
    {
        // EXIF-typed contexts report their space directly, profile-typed contexts are matched by
        // bytes, and any other type yields null.
        if (colorContext.Type == ColorContextType.ExifColorSpace)
        {
            return colorContext.ExifColorSpace;
        }
        else if (colorContext.Type == ColorContextType.Profile)
        {
            return GetExifColorSpace(colorContext.GetProfileBytes().Span);
        }
        else
        {
            return null;
        }
    }

    public static ExifColorSpace? GetExifColorSpace(IDeviceColorContext colorContext)
    {
        // The sRGB device space is answered without reading bytes; every other space goes through
        // byte matching, so scRGB ends up as null.
        if (colorContext.ColorSpace == DeviceColorSpace.Srgb)
        {
            return ExifColorSpace.Srgb;
        }
        else
        {
            return GetExifColorSpace(colorContext.GetProfileBytes().Span);
        }
    }

    /// <summary>
    /// This is the device counterpart of the EXIF mapping: sRGB and scRGB are recognized here, and
    /// AdobeRGB yields null.
    /// </summary>
    public static DeviceColorSpace? GetDeviceColorSpace(ReadOnlySpan<byte> profileBytes)
    {
        if (IsSrgbProfile(profileBytes))
        {
            return DeviceColorSpace.Srgb;
        }
        else if (IsScRgbProfile(profileBytes))
        {
            return DeviceColorSpace.ScRgb;
        }
        else
        {
            return null;
        }
    }

    public static DeviceColorSpace? GetDeviceColorSpace(IColorContext colorContext)
    {
        if (colorContext.Type == ColorContextType.ExifColorSpace)
        {
            if (colorContext.ExifColorSpace == ExifColorSpace.Srgb)
            {
                return DeviceColorSpace.Srgb;
            }
            else
            {
                // Only sRGB maps to a device color space here; AdobeRGB and others get none.
                return null;
            }
        }
        else
        {
            // Any context that is not EXIF-typed, whatever its Type, is matched by its profile
            // bytes.
            return GetDeviceColorSpace(colorContext.GetProfileBytes().Span);
        }
    }

    /// <summary>
    /// Any differing byte, even in header metadata, makes an otherwise identical profile return
    /// false.
    /// </summary>
    public static bool IsSrgbProfile(ReadOnlySpan<byte> profileBytes)
    {
        return profileBytes.SequenceEqualPtr(Srgb);
    }

    public static bool IsScRgbProfile(ReadOnlySpan<byte> profileBytes)
    {
        return profileBytes.SequenceEqualPtr(ScRgb);
    }

    public static bool IsAdobeRgbProfile(ReadOnlySpan<byte> profileBytes)
    {
        return profileBytes.SequenceEqualPtr(AdobeRgb);
    }

    public static bool IsCmykDefaultProfile(ReadOnlySpan<byte> profileBytes)
    {
        return profileBytes.SequenceEqualPtr(CmykDefault);
    }

    /// <summary>
    /// Groups all eight values so that a single static field initializes them together.
    /// </summary>
    private readonly record struct ProfilesData(
        byte[] Srgb, ColorProfileBigHash SrgbBigHash,
        byte[] ScRgb, ColorProfileBigHash ScRgbBigHash,
        byte[] AdobeRgb, ColorProfileBigHash AdobeRgbBigHash,
        byte[] CmykDefault, ColorProfileBigHash CmykDefaultBigHash);
}
