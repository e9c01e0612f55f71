/*
 * Holds the process-wide color profiles as lazily built static values, each created on first
 * access and then reused. A base profile comes from an EXIF or device color space, or from the
 * embedded bytes in ColorProfileBytes.Saucecontrol. Each linear variant is derived by linearizing
 * its base profile, so the first read of a linear variant also builds the base. Every cached
 * instance is wrapped by ProtectRef before it is stored. Each getter records a Systrace event for
 * its own duration, and that duration includes the first-time build.
 */
using System.Runtime.CompilerServices;
using System.Threading;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Functional;

namespace PaintDotNet.Imaging;

internal static class ColorProfiles
{
    /// <summary>
    /// ExecutionAndPublication asks for the factory to run once even when several threads read the
    /// value together for the first time.
    /// </summary>
    private static readonly LazyResult<IColorProfile> srgb =
        LazyResult.New(() => ProtectRef(ColorProfile.Create(ExifColorSpace.Srgb)), LazyThreadSafetyMode.ExecutionAndPublication);

    private static readonly LazyResult<IColorProfile> scRgb =
        LazyResult.New(() => ProtectRef(ColorProfile.Create(DeviceColorSpace.ScRgb)), LazyThreadSafetyMode.ExecutionAndPublication);

    private static readonly LazyResult<IColorProfile> adobeRgb =
        LazyResult.New(() => ProtectRef(ColorProfile.Create(ExifColorSpace.AdobeRgb)), LazyThreadSafetyMode.ExecutionAndPublication);

    private static readonly LazyResult<IColorProfile> adobeRgbLinear =
        LazyResult.New(() => ProtectRef(adobeRgb.Value.Linearize()), LazyThreadSafetyMode.ExecutionAndPublication);

    private static readonly LazyResult<IColorProfile> displayP3 =
        LazyResult.New(() => ProtectRef(ColorProfile.Create(ColorProfileBytes.Saucecontrol.DisplayP3)), LazyThreadSafetyMode.ExecutionAndPublication);

    private static readonly LazyResult<IColorProfile> displayP3Linear =
        LazyResult.New(() => ProtectRef(displayP3.Value.Linearize()), LazyThreadSafetyMode.ExecutionAndPublication);

    private static readonly LazyResult<IColorProfile> proPhotoRgb =
        LazyResult.New(() => ProtectRef(ColorProfile.Create(ColorProfileBytes.Saucecontrol.ProPhotoRgb)), LazyThreadSafetyMode.ExecutionAndPublication);

    private static readonly LazyResult<IColorProfile> proPhotoRgbLinear =
        LazyResult.New(() => ProtectRef(proPhotoRgb.Value.Linearize()), LazyThreadSafetyMode.ExecutionAndPublication);

    private static readonly LazyResult<IColorProfile> rec2020 =
        LazyResult.New(() => ProtectRef(ColorProfile.Create(ColorProfileBytes.Saucecontrol.Rec2020)), LazyThreadSafetyMode.ExecutionAndPublication);

    private static readonly LazyResult<IColorProfile> rec2020Linear =
        LazyResult.New(() => ProtectRef(rec2020.Value.Linearize()), LazyThreadSafetyMode.ExecutionAndPublication);

    /// <summary>
    /// Initializes the sRGB and scRGB color profiles.
    /// </summary>
    internal static void Initialize()
    {
        // Reading each of the five properties forces its lazy profile to be built now rather than
        // at first use. The array only gives those reads somewhere to go.
        var profiles = new InlineArray5<IColorProfile>();
        profiles[0] = Srgb;
        profiles[1] = Saucecontrol.Srgb;
        profiles[2] = ScRgb;
        profiles[3] = Saucecontrol.ScRgb;
        profiles[4] = Saucecontrol.ScRgbNoClamp;
    }

    /// <summary>
    /// Gets the sRGB color profile.
    /// </summary>
    public static IColorProfile Srgb
    {
        get
        {
            // The using declaration keeps the trace event open until the getter returns, so a slow
            // first build is included in the event.
            using var _ = Systrace.BeginEvent("ColorProfiles.get_Srgb");

            return srgb.Value;
        }
    }

    /// <summary>
    /// Gets the scRGB color profile.
    /// </summary>
    public static IColorProfile ScRgb
    {
        get
        {
            using var _ = Systrace.BeginEvent("ColorProfiles.get_ScRgb");

            return scRgb.Value;
        }
    }

    /// <summary>
    /// Gets the Adobe RGB color profile.
    /// </summary>
    public static IColorProfile AdobeRgb
    {
        get
        {
            using var _ = Systrace.BeginEvent("ColorProfiles.get_AdobeRgb");

            return adobeRgb.Value;
        }
    }

    public static IColorProfile AdobeRgbLinear
    {
        get
        {
            using var _ = Systrace.BeginEvent("ColorProfiles.get_AdobeRgbLinear");

            return adobeRgbLinear.Value;
        }
    }

    public static IColorProfile DisplayP3
    {
        get
        {
            using var _ = Systrace.BeginEvent("ColorProfiles.get_DisplayP3");

            return displayP3.Value;
        }
    }

    public static IColorProfile DisplayP3Linear
    {
        get
        {
            using var _ = Systrace.BeginEvent("ColorProfiles.get_DisplayP3Linear");

            return displayP3Linear.Value;
        }
    }

    public static IColorProfile ProPhotoRgb
    {
        get
        {
            using var _ = Systrace.BeginEvent("ColorProfiles.get_ProPhotoRgb");

            return proPhotoRgb.Value;
        }
    }

    public static IColorProfile ProPhotoRgbLinear
    {
        get
        {
            using var _ = Systrace.BeginEvent("ColorProfiles.get_ProPhotoRgbLinear");

            return proPhotoRgbLinear.Value;
        }
    }

    public static IColorProfile Rec2020
    {
        get
        {
            using var _ = Systrace.BeginEvent("ColorProfiles.get_Rec2020");

            return rec2020.Value;
        }
    }

    public static IColorProfile Rec2020Linear
    {
        get
        {
            using var _ = Systrace.BeginEvent("ColorProfiles.get_Rec2020Linear");

            return rec2020Linear.Value;
        }
    }

    /// <summary>
    /// Returns the scRGB profile itself rather than a separate copy, so reference or equality tests
    /// against ScRgb also match this value.
    /// </summary>
    public static IColorProfile WorkingSpaceLinearFallback => ScRgb;

    /// <summary>
    /// Returns the same cached Display P3 profile as the DisplayP3 property.
    /// </summary>
    public static IColorProfile UnusableProfileFallback => DisplayP3;

    /// <summary>
    /// Wraps a new profile in a proxy created with DoNotTakeOwnership and TransformRef; callers
    /// receive that proxy, not the raw object that was created.
    /// </summary>
    private static IColorProfile ProtectRef(IColorProfile colorProfile)
    {
        // Only the proxy is kept by the lazy fields, so every later read returns the same proxy
        // instance.
        return colorProfile.CreateProxy<IColorProfile>(ObjectRefProxyOptions.DoNotTakeOwnership | ObjectRefProxyOptions.TransformRef);
    }

    /// <summary>
    /// A second set of sRGB and scRGB profiles built from embedded bytes. IsDefinitelySrgb and
    /// IsDefinitelyScRgb compare against these as well as the top-level ones.
    /// </summary>
    public static class Saucecontrol
    {
        private static readonly LazyResult<IColorProfile> srgb =
            LazyResult.New(() => ProtectRef(ColorProfile.Create(ColorProfileBytes.Saucecontrol.Srgb)), LazyThreadSafetyMode.ExecutionAndPublication);

        private static readonly LazyResult<IColorProfile> scRgb =
            LazyResult.New(() => ProtectRef(ColorProfile.Create(ColorProfileBytes.Saucecontrol.ScRgb)), LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// The NoClamp scRGB variant is a separate profile, and IsDefinitelyScRgb accepts it too.
        /// </summary>
        private static readonly LazyResult<IColorProfile> scRgbNoClamp =
            LazyResult.New(() => ProtectRef(ColorProfile.Create(ColorProfileBytes.Saucecontrol.ScRgbNoClamp)), LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// Gets the canonical sRGB color profile.
        /// </summary>
        public static IColorProfile Srgb
        {
            get
            {
                using var _ = Systrace.BeginEvent("Saucecontrol.get_Srgb");

                return srgb.Value;
            }
        }

        /// <summary>
        /// Gets the canonical scRGB color profile.
        /// </summary>
        public static IColorProfile ScRgb
        {
            get
            {
                using var _ = Systrace.BeginEvent("Saucecontrol.get_ScRgb");

                return scRgb.Value;
            }
        }

        public static IColorProfile ScRgbNoClamp
        {
            get
            {
                using var _ = Systrace.BeginEvent("Saucecontrol.get_ScRgbNoClamp");

                return scRgbNoClamp.Value;
            }
        }
    }
}
