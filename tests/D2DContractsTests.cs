/*
 * Guards the managed Direct2D, DirectWrite and WIC wrappers against drifting from the native
 * interop types they are cast or bit-cast to. A theory compares each listed managed enum with its
 * native enum, member by member, through normalised names. One fact compares struct sizes and
 * where fields land. The rest check that SimpleColorProfile.Validate rejects malformed profiles
 * and that the proxy factory map resolves a composition interface.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using Xunit;

namespace Editor.Tests;

public class D2DContractsTests
{
    // The wrappers pass these enums to the native calls by a plain cast, so each member must have
    // the value of the native member of the same name.
    public static TheoryData<Type, Type, string> EnumPairs => new()
    {
        { typeof(CompositeMode), typeof(D2D1_COMPOSITE_MODE), "D2D1_COMPOSITE_MODE_" },
        { typeof(BlendMode), typeof(D2D1_BLEND_MODE), "D2D1_BLEND_MODE_" },
        { typeof(BorderMode), typeof(D2D1_BORDER_MODE), "D2D1_BORDER_MODE_" },
        { typeof(ColorSpace), typeof(D2D1_COLOR_SPACE), "D2D1_COLOR_SPACE_" },
        { typeof(DeviceContextOptions), typeof(D2D1_DEVICE_CONTEXT_OPTIONS), "D2D1_DEVICE_CONTEXT_OPTIONS_" },
        { typeof(ColorInterpolationMode), typeof(D2D1_COLOR_INTERPOLATION_MODE), "D2D1_COLOR_INTERPOLATION_MODE_" },
        { typeof(SpriteOptions), typeof(D2D1_SPRITE_OPTIONS), "D2D1_SPRITE_OPTIONS_" },
        { typeof(PatchEdgeMode), typeof(D2D1_PATCH_EDGE_MODE), "D2D1_PATCH_EDGE_MODE_" },
        { typeof(BitmapOptions), typeof(D2D1_BITMAP_OPTIONS), "D2D1_BITMAP_OPTIONS_" },
        { typeof(CompatibleDeviceContextOptions), typeof(D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS), "D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS_" },
        { typeof(ColorBitmapGlyphSnapOption), typeof(D2D1_COLOR_BITMAP_GLYPH_SNAP_OPTION), "D2D1_COLOR_BITMAP_GLYPH_SNAP_OPTION_" },
        { typeof(SweepDirection), typeof(D2D1_SWEEP_DIRECTION), "D2D1_SWEEP_DIRECTION_" },
        { typeof(ArcSize), typeof(D2D1_ARC_SIZE), "D2D1_ARC_SIZE_" },
        { typeof(AffineTransform2DInterpolationMode), typeof(D2D1_2DAFFINETRANSFORM_INTERPOLATION_MODE), "D2D1_2DAFFINETRANSFORM_INTERPOLATION_MODE_" },
        { typeof(BitmapMapOptions), typeof(D2D1_MAP_OPTIONS), "D2D1_MAP_OPTIONS_" },
        { typeof(PaintDotNet.DirectWrite.GridFitMode), typeof(DWRITE_GRID_FIT_MODE), "DWRITE_GRID_FIT_MODE_" },
        { typeof(PaintDotNet.Imaging.BitmapInterpolationMode), typeof(WICBitmapInterpolationMode), "WICBitmapInterpolationMode" },
    };

    /// <summary>
    /// Native names are keyed by the text after the prefix, with underscores dropped and then
    /// lowercased; managed names are only lowercased. So D2D1_BLEND_MODE_COLOR_BURN gives colorburn
    /// and meets a managed ColorBurn. The WIC prefix has no trailing underscore, so
    /// WICBitmapInterpolationModeNearestNeighbor gives nearestneighbor.
    /// </summary>
    [Theory]
    [MemberData(nameof(EnumPairs))]
    public void EnumValuesAreTheNativeOnes(Type managed, Type native, string prefix)
    {
        // Native names without the prefix are skipped. If two native names normalise to the same
        // key, ToDictionary throws and the theory fails. Values go through Convert.ToInt64, so
        // enums with different underlying types compare as plain numbers.
        var nativeValues = Enum.GetNames(native)
            .Where(n => n.StartsWith(prefix, StringComparison.Ordinal))
            .ToDictionary(n => n[prefix.Length..].Replace("_", "").ToLowerInvariant(), n => Convert.ToInt64(Enum.Parse(native, n)));
        foreach (string name in Enum.GetNames(managed))
        {
            long value = Convert.ToInt64(Enum.Parse(managed, name));
            // A managed name with no native key passes only if another managed member with the
            // same value has a native match of that value. This admits aliases but not values the
            // native enum lacks.
            if (nativeValues.TryGetValue(name.ToLowerInvariant(), out long nativeValue))
                Assert.Equal(nativeValue, value);
            else // an older name stands as an alias of a member that has its native counterpart
                Assert.True(Enum.GetNames(managed).Any(other => nativeValues.TryGetValue(other.ToLowerInvariant(), out long v) && v == value), $"{managed.Name}.{name} has no native counterpart");
        }
    }

    [Fact]
    public unsafe void StructsHaveTheNativeLayout()
    {
        // D2D1Factory7 passes a pointer to StrokeStyleProperties as D2D1_STROKE_STYLE_PROPERTIES1,
        // and the colour contexts bit-cast SimpleColorProfile to D2D1_SIMPLE_COLOR_PROFILE.
        Assert.Equal(sizeof(D2D1_STROKE_STYLE_PROPERTIES1), sizeof(StrokeStyleProperties));
        Assert.Equal(sizeof(D2D1_SIMPLE_COLOR_PROFILE), sizeof(SimpleColorProfile));
        // The tag wrapper must be 8 bytes, the width of the 64-bit D2D1_TAG.
        Assert.Equal(sizeof(ulong), sizeof(PaintDotNet.Direct2D.Tag));

        var props = new StrokeStyleProperties(
            PaintDotNet.Direct2D.CapStyle.Round, PaintDotNet.Direct2D.CapStyle.Square, PaintDotNet.Direct2D.CapStyle.Triangle,
            LineJoin.MiterOrBevel, 4.5f, PaintDotNet.Direct2D.DashStyle.DashDot, 0.25f, StrokeTransformType.Hairline);
        // BitCast reinterprets the raw bits, which is why the sizes are checked first. The
        // arguments are all distinct (three different caps, 4.5 against 0.25), so each field read
        // here proves it sits at its native position.
        var native = Unsafe.BitCast<StrokeStyleProperties, D2D1_STROKE_STYLE_PROPERTIES1>(props);
        Assert.Equal(D2D1_CAP_STYLE.D2D1_CAP_STYLE_TRIANGLE, native.dashCap);
        Assert.Equal(4.5f, native.miterLimit);
        Assert.Equal(D2D1_DASH_STYLE.D2D1_DASH_STYLE_DASH_DOT, native.dashStyle);
        Assert.Equal(D2D1_STROKE_TRANSFORM_TYPE.D2D1_STROKE_TRANSFORM_TYPE_HAIRLINE, native.transformType);
    }

    [Fact]
    public void SimpleColorProfileValidates()
    {
        // These are the sRGB primaries and the D65 white point given as X and Z for Y = 1; this
        // profile must pass.
        var srgb = new SimpleColorProfile(
            new Point2Float(0.64f, 0.33f), new Point2Float(0.30f, 0.60f), new Point2Float(0.15f, 0.06f),
            new Point2Float(0.9505f, 1.089f), SimpleColorProfileGamma.Srgb);
        srgb.Validate();

        // Each with-copy spoils one part: a NaN coordinate, a zero white-point X, or a gamma
        // forced to 3 by a cast.
        Assert.Throws<ArgumentException>(() => (srgb with { RedPrimary = new Point2Float(float.NaN, 0.33f) }).Validate());
        Assert.Throws<ArgumentException>(() => (srgb with { WhitePointXZ = new Point2Float(0, 1.089f) }).Validate());
        Assert.Throws<ArgumentException>(() => (srgb with { Gamma = (SimpleColorProfileGamma)3 }).Validate());
    }

    [Fact]
    public void TranslateTransformHasAProxyFactory()
    {
        // Proxies are made by the factory found by name for each wrapper interface.
        var factory = PaintDotNet.ComponentModel.ObjectRefProxyFactoryMap.Instance
            .TryGetProxyFactory(typeof(PaintDotNet.DirectComposition.ICompositionTranslateTransform));
        Assert.NotNull(factory);
    }
}
