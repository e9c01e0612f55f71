/*
 * Extension helpers classify an IColorProfile by comparing it with the cached profiles in
 * ColorProfiles and by CICP lookups through CicpHelpers. The classifiers IsDefinitelySrgb and
 * IsDefinitelyScRgb feed TryGetKnownColorSpace, which checks candidates in a fixed order so the
 * first match wins. The linearize helpers turn a null result from the Try methods into an
 * InvalidProfileException. GetGammaMode reduces a profile to linear or sRGB gamma using only the
 * IsLinear flag.
 */
using System;
using System.Collections.Frozen;
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;
using PaintDotNet.Windows;

namespace PaintDotNet.Imaging;

internal static class ColorProfileExtensions
{
    /// <summary>
    /// Returns true if any of four tests matches, tried in order: an EXIF color context marked
    /// sRGB, equality with either cached sRGB profile, or an exact CICP match; the CICP lookup runs
    /// only if the others fail.
    /// </summary>
    public static bool IsDefinitelySrgb(this IColorProfile colorProfile)
    {
        IColorContext colorContext = colorProfile.GetColorContextNoAddRef();

        // The property pattern also fails on a null color context, so a profile without one falls
        // through to the equality tests.
        return colorContext is { Type: ColorContextType.ExifColorSpace, ExifColorSpace: ExifColorSpace.Srgb }
            || colorProfile.Equals(ColorProfiles.Srgb)
            || colorProfile.Equals(ColorProfiles.Saucecontrol.Srgb)
            || (colorProfile.TryGetCicpColorSpaceExact(out var cicpCs) && cicpCs == CicpColorSpaces.Srgb);
    }

    /// <summary>
    /// Unlike the sRGB test, the color context is not consulted; three cached profiles are compared
    /// before the exact CICP lookup.
    /// </summary>
    public static bool IsDefinitelyScRgb(this IColorProfile colorProfile)
    {
        return colorProfile.Equals(ColorProfiles.ScRgb)
            || colorProfile.Equals(ColorProfiles.Saucecontrol.ScRgb)
            || colorProfile.Equals(ColorProfiles.Saucecontrol.ScRgbNoClamp)
            || (colorProfile.TryGetCicpColorSpaceExact(out var cicpCs) && cicpCs == CicpColorSpaces.ScRgb);
    }

    /// <summary>
    /// There are only two outcomes: any profile without the linear flag maps to GammaMode.SRgb,
    /// even if its curve differs from sRGB.
    /// </summary>
    public static GammaMode GetGammaMode(this IColorProfile colorProfile)
    {
        return colorProfile.IsLinear()
            ? GammaMode.Linear
            : GammaMode.SRgb;
    }

    public static bool IsLinear(this IColorProfile colorProfile)
    {
        return colorProfile.Flags.HasFlag(ColorProfileFlags.IsLinear);
    }

    public static IColorProfile Linearize(this IColorProfile colorProfile)
    {
        // A null from TryLinearize becomes an exception, so the caller always gets a profile back
        // or the call throws.
        return colorProfile.TryLinearize() ?? throw new InvalidProfileException("Could not linearize color profile");
    }

    /// <summary>
    /// Linearizes a color profile, using <see cref="IColorProfile.TryLinearizeNoAddRef"/> instead.
    /// </summary>
    internal static IColorProfile LinearizeNoAddRef(this IColorProfile colorProfile)
    {
        return colorProfile.TryLinearizeNoAddRef() ?? throw new InvalidProfileException("Could not linearize color profile");
    }

    public static ReadOnlyMemory<byte> ProfileBytesOrEmpty(this IColorProfile colorProfile)
    {
        // Because this is an extension method, a null profile is allowed here and yields an empty
        // buffer instead of throwing.
        return colorProfile?.ProfileBytes ?? ReadOnlyMemory<byte>.Empty;
    }

    /// <summary>
    /// Determines if this is a simple profile with a single curve and a single transfer matrix.
    /// </summary>
    internal static bool IsSimpleTrcXyzProfile(this IColorProfile colorProfile)
    {
        // Both the tone curve tags and the XYZ colorant tags must be present; either one alone
        // gives false.
        return colorProfile.HasRgbTrc && colorProfile.HasRgbXyz;
    }

    /// <summary>
    /// Attempts to get the corresponding <see cref="KnownColorSpace"/> for this profile.
    /// </summary>
    /// <returns>
    /// If there is a corresponding <see cref="KnownColorSpace"/>, it is returned.
    /// If there is no corresponding <see cref="KnownColorSpace"/>, a value of false is returned.
    /// </returns>
    public static bool TryGetKnownColorSpace(this IColorProfile colorProfile, out KnownColorSpace result)
    {
        // The order matters: sRGB and scRGB are tried through their broader tests before the plain
        // equality checks against Adobe RGB and ProPhoto RGB.
        if (colorProfile.IsDefinitelySrgb())
        {
            result = KnownColorSpace.Srgb;
            return true;
        }
        else if (colorProfile.IsDefinitelyScRgb())
        {
            result = KnownColorSpace.ScRgb;
            return true;
        }
        else if (colorProfile.Equals(ColorProfiles.AdobeRgb))
        {
            result = KnownColorSpace.AdobeRgb;
            return true;
        }
        else if (colorProfile.Equals(ColorProfiles.ProPhotoRgb))
        {
            result = KnownColorSpace.ProPhotoRgb;
            return true;
        }
        else if (colorProfile.CicpColorSpace is { } cicpColorSpace
            && cicpColorSpace.TryGetKnownColorSpace(out result))
        {
            return true;
        }
        else
        {
            result = default;
            return false;
        }
    }

    public static KnownColorSpace? TryGetKnownColorSpace(this IColorProfile colorProfile)
    {
        // Wraps the out-parameter form, turning a false return into null.
        return colorProfile.TryGetKnownColorSpace(out var colorSpace)
            ? colorSpace
            : null;
    }

    public static bool TryGetCicpColorSpaceExact(this IColorProfile colorProfile, out CicpColorSpace cicpColorSpace)
    {
        return CicpHelpers.TryGetCicpColorSpaceExact(colorProfile, out cicpColorSpace);
    }
}
