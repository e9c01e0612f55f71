using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

public static class ColorContextExtensions
{
    internal static IColorContext AsOrToProfile(this IColorContext colorContext)
    {
        if (colorContext.Type == ColorContextType.Profile)
        {
            // The caller owns the returned context in both branches; the profile branch adds a
            // reference, not a copy.
            return colorContext.CreateRef();
        }
        else if (colorContext.Type == ColorContextType.ExifColorSpace)
        {
            return ImagingFactory.Instance.CreateColorContext(colorContext.GetProfileBytes().Span);
        }
        else
        {
            throw new InvalidProfileException(
                ExceptionUtil.InvalidEnumArgumentException(colorContext.Type, "colorContext.Type"));
        }
    }

    internal static bool IsDefaultForPixelFormat(this IColorContext colorContext, in PixelFormat format)
    {
        // NoAddRef: the default context is borrowed and must not be disposed here.
        IColorContext defaultColorContext = format.GetDefaultColorContextNoAddRef();
        return colorContext.Equals(defaultColorContext);
    }

    internal static IColorContext? GetPreferredColorContext(this IEnumerable<IColorContext> colorContexts)
    {
        // Priority is an ICC profile first, then EXIF Adobe RGB, then EXIF sRGB. Other contexts
        // are ignored, and null is returned if none qualifies.
        IColorContext? colorContext =

            // ICC profile
            colorContexts.FirstOrDefault(cc => cc.Type == ColorContextType.Profile) ??

            // EXIF color space: Adobe RGB
            colorContexts.FirstOrDefault(cc => cc.Type == ColorContextType.ExifColorSpace && cc.ExifColorSpace == ExifColorSpace.AdobeRgb) ??

            // EXIF color space: sRGB is next
            colorContexts.FirstOrDefault(cc => cc.Type == ColorContextType.ExifColorSpace && cc.ExifColorSpace == ExifColorSpace.Srgb);

        return colorContext?.CreateRef();
    }

    internal static bool IsDefinitelySrgb(this IColorContext colorContext)
    {
        if (colorContext is
            {
                Type: ColorContextType.ExifColorSpace,
                ExifColorSpace: ExifColorSpace.Srgb
            })
        {
            return true;
        }

        if (colorContext.Type == ColorContextType.Profile)
        {
            // Reference comparisons are tried first to avoid building a profile; the profile check
            // then catches equivalent profiles.
            if (colorContext.Equals(ColorContexts.Srgb) ||
                colorContext.Equals(ColorContexts.Saucecontrol.Srgb))
            {
                return true;
            }
        }

        using IColorProfile? profile = ColorProfile.TryCreate(colorContext);

        return profile?.IsDefinitelySrgb() ?? false;
    }

    internal static bool IsDefinitelyScRgb(this IColorContext colorContext)
    {
        if (colorContext.Type == ColorContextType.Profile)
        {
            if (colorContext.Equals(ColorContexts.ScRgb) ||
                colorContext.Equals(ColorContexts.Saucecontrol.ScRgb) ||
                colorContext.Equals(ColorContexts.Saucecontrol.ScRgbNoClamp))
            {
                return true;
            }
        }

        using IColorProfile? profile = ColorProfile.TryCreate(colorContext);

        return profile?.IsDefinitelyScRgb() ?? false;
    }

    /// <summary>
    /// Tries to get the CICP color space that is behind the given color context, as reported by the
    /// color context's color profile.
    /// </summary>
    /// <remarks>
    /// The full range video flag is implicitly Full.
    /// </remarks>
    public static bool TryGetCicpColorSpace(this IColorContext colorContext, out CicpColorSpace cicpColorSpace)
    {
        using IColorProfile? profile = ColorProfile.TryCreate(colorContext);
        if (profile is null)
        {
            cicpColorSpace = default;
            return false;
        }

        if (profile.CicpColorSpace is CicpColorSpace cicp)
        {
            cicpColorSpace = cicp;
            return true;
        }
        else
        {
            cicpColorSpace = default;
            return false;
        }
    }

    /// <summary>
    /// Tries to get the CICP color space that is behind the given color context, but only when it can
    /// do so exactly.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Unlike <see cref="TryGetCicpColorSpace"/>, this succeeds only when the color context's profile describes
    /// its CICP color space exactly: either it carries a CICP tag, or it is identical to the profile created for
    /// the CICP color space it reports.
    /// </para>
    /// <para>
    /// Any other color context, even if it matches a known nonlinear color space profile, is
    /// deliberately rejected: decoding such a pixel with a CICP decoder and transforming it with the profile's
    /// transform are only the same *output image* if the color transform is the identity. This prevents an image
    /// from e.g. being treated as a PQ image when it carries an sRGB profile that just so happens to be structurally
    /// identical.
    /// </para>
    /// </remarks>
    public static bool TryGetCicpColorSpaceExact(this IColorContext colorContext, out CicpColorSpace cicpColorSpace)
    {
        using IColorProfile? profile = ColorProfile.TryCreate(colorContext);
        if (profile is null)
        {
            cicpColorSpace = default;
            return false;
        }

        return profile.TryGetCicpColorSpaceExact(out cicpColorSpace);
    }

    public static bool TryGetKnownColorSpace(
        this IColorContext colorContext,
        out KnownColorSpace result)
    {
        using IColorProfile? profile = ColorProfile.TryCreate(colorContext);
        if (profile is null)
        {
            // On failure result is still set to Srgb, so callers must use the return value, not
            // the out value.
            result = KnownColorSpace.Srgb;
            return false;
        }

        return profile.TryGetKnownColorSpace(out result);
    }

    public static KnownColorSpace? TryGetKnownColorSpace(this IColorContext colorContext)
    {
        return
            colorContext.TryGetKnownColorSpace(out KnownColorSpace result)
                ? result
                : null;
    }
}
