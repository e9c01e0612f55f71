/*
 * Wraps a Guid as a typed identifier for Direct2D effect classes, with implicit conversions to and
 * from Guid, and with equality and hashing that compare only the wrapped value. DeviceEffectIDs
 * exposes the built-in effect class IDs as static properties, each one reinterpreting a TerraFX
 * CLSID constant as a DeviceEffectID. GetName also drives the debugger display: it works back from
 * an ID to the name of the DeviceEffectIDs property that returns it, so adding a property there
 * also gives that ID a readable name.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

[DebuggerDisplay("{GetName()}")]
public readonly partial struct DeviceEffectID
    : IEquatable<DeviceEffectID>
{
    /// <summary>
    /// This is the only state; default(DeviceEffectID) wraps Guid.Empty, and each member below
    /// reads or compares this value alone.
    /// </summary>
    private readonly Guid guid;

    public Guid Guid
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => guid;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator DeviceEffectID(in Guid classID)
    {
        return new(in classID);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Guid(in DeviceEffectID effectID)
    {
        return effectID.Guid;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DeviceEffectID(in Guid classID)
    {
        this.guid = classID;
    }

    /// <summary>
    /// Returns the bare Guid text; GetName is the variant that looks up a readable effect name.
    /// </summary>
    public override string ToString()
    {
        return this.guid.ToString();
    }

    /// <summary>
    /// This is the IEquatable implementation; it forwards to the in overload so both paths compare
    /// the same way.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(DeviceEffectID other) => Equals(in other);

    /// <summary>
    /// OverloadResolutionPriority makes any call that could bind to either overload pick this
    /// by-reference one, which avoids copying the struct.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [OverloadResolutionPriority(1)]
    public bool Equals(in DeviceEffectID other) => this.guid.Equals(other.guid);

    /// <summary>
    /// NotNullWhen(true) tells nullable analysis that obj is non-null whenever this returns true.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Equality is by Guid value, so two IDs built from the same CLSID compare equal even when they
    /// come from separate DeviceEffectIDs getter calls.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(in DeviceEffectID a, in DeviceEffectID b) => a.Equals(in b);

    /// <summary>
    /// Hashes the Guid alone, matching Equals, so equal IDs land in the same hash bucket.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() => this.guid.GetHashCode();

    /// <summary>
    /// Runs a linear reflection scan on every call: it invokes each getter of DeviceEffectIDs and
    /// returns the name of the first one whose value matches, so an ID made from
    /// CLSID_D2D1GaussianBlur yields "GaussianBlur". An unknown Guid, including Guid.Empty, falls
    /// through to the Guid string. Reflection does not promise any property order, so if two
    /// properties returned the same Guid, which name is chosen would be unspecified.
    /// </summary>
    public string GetName()
    {
        // The properties are fetched anew on each call and nothing is cached, so every call pays
        // the full reflection cost.
        var properties = typeof(DeviceEffectIDs).GetProperties(BindingFlags.Public | BindingFlags.Static);

        foreach (var property in properties)
        {
            // Static getters take a null target. For a property of any other type, the as-cast to
            // a nullable gives null, and the check below skips it.
            var value = property.GetValue(null) as DeviceEffectID?;
            if (value is not null && value.Value.guid == this.guid)
            {
                return property.Name;
            }
        }

        // Fallback.
        return this.guid.ToString();
    }
}

/// <summary>
/// Each getter builds its value on every access from a TerraFX CLSID constant, so no state is
/// stored. Unsafe.BitCast requires DeviceEffectID to be exactly the size of a Guid, which holds
/// only while guid is its single instance field; otherwise these getters throw. GetName enumerates
/// these properties, so their names double as the display names of the IDs.
/// </summary>
public static class DeviceEffectIDs
{
    /// <summary>
    /// Here the property name moves "2D" to the end, unlike the CLSID name; GetName reports the
    /// property name, not the CLSID name.
    /// </summary>
    public static DeviceEffectID AffineTransform2D => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D12DAffineTransform);
    public static DeviceEffectID ArithmeticComposite => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1ArithmeticComposite);
    public static DeviceEffectID Atlas => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Atlas);
    public static DeviceEffectID BitmapSource => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1BitmapSource);
    public static DeviceEffectID Blend => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Blend);
    public static DeviceEffectID Border => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Border);
    public static DeviceEffectID Brightness => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Brightness);
    public static DeviceEffectID ColorManagement => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1ColorManagement);
    public static DeviceEffectID ColorMatrix => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1ColorMatrix);
    public static DeviceEffectID Composite => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Composite);
    public static DeviceEffectID ConvolveMatrix => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1ConvolveMatrix);
    public static DeviceEffectID Crop => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Crop);
    public static DeviceEffectID DirectionalBlur => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1DirectionalBlur);
    public static DeviceEffectID DiscreteTransfer => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1DiscreteTransfer);
    public static DeviceEffectID DisplacementMap => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1DisplacementMap);
    public static DeviceEffectID DistantDiffuse => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1DistantDiffuse);
    public static DeviceEffectID DistantSpecular => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1DistantSpecular);
    public static DeviceEffectID DpiCompensation => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1DpiCompensation);
    public static DeviceEffectID Flood => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Flood);
    public static DeviceEffectID GammaTransfer => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1GammaTransfer);
    public static DeviceEffectID GaussianBlur => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1GaussianBlur);
    public static DeviceEffectID Histogram => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Histogram);
    public static DeviceEffectID HueRotation => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1HueRotation);
    public static DeviceEffectID LinearTransfer => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1LinearTransfer);
    public static DeviceEffectID LuminanceToAlpha => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1LuminanceToAlpha);
    public static DeviceEffectID Morphology => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Morphology);
    public static DeviceEffectID OpacityMetadata => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1OpacityMetadata);
    /// <summary>
    /// Named PerspectiveTransform3D, although its constant puts 3D first.
    /// </summary>
    public static DeviceEffectID PerspectiveTransform3D => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D13DPerspectiveTransform);
    public static DeviceEffectID PointDiffuse => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1PointDiffuse);
    public static DeviceEffectID PointSpecular => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1PointSpecular);
    public static DeviceEffectID Premultiply => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Premultiply);
    public static DeviceEffectID Saturation => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Saturation);
    public static DeviceEffectID Scale => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Scale);
    public static DeviceEffectID Shadow => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Shadow);
    public static DeviceEffectID SpotDiffuse => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1SpotDiffuse);
    public static DeviceEffectID SpotSpecular => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1SpotSpecular);
    public static DeviceEffectID TableTransfer => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1TableTransfer);
    public static DeviceEffectID Tile => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Tile);
    public static DeviceEffectID Transform3D => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D13DTransform);
    public static DeviceEffectID Turbulence => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Turbulence);
    public static DeviceEffectID UnPremultiply => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1UnPremultiply);
    public static DeviceEffectID YCbCr => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1YCbCr);

    public static DeviceEffectID ChromaKey => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1ChromaKey);
    public static DeviceEffectID Contrast => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Contrast);
    public static DeviceEffectID EdgeDetection => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1EdgeDetection);
    public static DeviceEffectID Emboss => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Emboss);
    public static DeviceEffectID Exposure => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Exposure);
    public static DeviceEffectID Grayscale => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Grayscale);
    /// <summary>
    /// This name and TemperatureAndTint add "And" to their constant names.
    /// </summary>
    public static DeviceEffectID HighlightsAndShadows => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1HighlightsShadows);
    public static DeviceEffectID HueToRgb => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1HueToRgb);
    public static DeviceEffectID Invert => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Invert);
    public static DeviceEffectID LookupTable3D => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1LookupTable3D);
    public static DeviceEffectID Posterize => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Posterize);
    public static DeviceEffectID RgbToHue => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1RgbToHue);
    public static DeviceEffectID Sepia => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Sepia);
    public static DeviceEffectID Sharpen => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Sharpen);
    public static DeviceEffectID Straighten => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Straighten);
    public static DeviceEffectID TemperatureAndTint => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1TemperatureTint);
    public static DeviceEffectID Vignette => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Vignette);
    public static DeviceEffectID AlphaMask => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1AlphaMask);
    public static DeviceEffectID CrossFade => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1CrossFade);
    public static DeviceEffectID Opacity => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Opacity);
    public static DeviceEffectID Tint => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1Tint);
    public static DeviceEffectID HdrToneMap => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1HdrToneMap);
    public static DeviceEffectID WhiteLevelAdjustment => Unsafe.BitCast<Guid, DeviceEffectID>(CLSID.CLSID_D2D1WhiteLevelAdjustment);
}
