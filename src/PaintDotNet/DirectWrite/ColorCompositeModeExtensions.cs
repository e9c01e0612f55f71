/*
 * Maps a DirectWrite color-layer composite mode onto the matching Direct2D setting, which is
 * either a Porter-Duff composite mode or a blend mode. The two Try methods cover disjoint sets of
 * enum values: the operators SourceIn through Plus go to CompositeMode, and the colour and HSL
 * blends go to BlendMode. A value that neither switch lists makes both methods return false. A
 * caller therefore tries one mapping and falls back to the other to decide which Direct2D
 * operation combines a layer.
 */
using CD2D = PaintDotNet.Direct2D1;

namespace PaintDotNet.DirectWrite;

internal static class ColorCompositeModeExtensions
{
    /// <summary>
    /// Succeeds only for the eight compositing operators. For example, Xor yields
    /// CD2D.CompositeMode.Xor and true, while Screen reaches the default case and yields false.
    /// </summary>
    public static bool TryGetCompositeMode(this ColorCompositeMode mode, out CD2D.CompositeMode compositeMode)
    {
        switch (mode)
        {
            case ColorCompositeMode.SourceIn:
                compositeMode = CD2D.CompositeMode.SourceIn;
                return true;

            case ColorCompositeMode.DestinationIn:
                compositeMode = CD2D.CompositeMode.DestinationIn;
                return true;

            case ColorCompositeMode.SourceOut:
                compositeMode = CD2D.CompositeMode.SourceOut;
                return true;

            case ColorCompositeMode.DestinationOut:
                compositeMode = CD2D.CompositeMode.DestinationOut;
                return true;

            case ColorCompositeMode.SourceAtop:
                compositeMode = CD2D.CompositeMode.SourceAtop;
                return true;

            case ColorCompositeMode.DestinationAtop:
                compositeMode = CD2D.CompositeMode.DestinationAtop;
                return true;

            case ColorCompositeMode.Xor:
                compositeMode = CD2D.CompositeMode.Xor;
                return true;

            case ColorCompositeMode.Plus:
                compositeMode = CD2D.CompositeMode.Plus;
                return true;

            // The out parameter must be assigned on every path, so SourceOver is written as a
            // filler. Callers should read it only when the result is true.
            default:
                compositeMode = CD2D.CompositeMode.SourceOver;
                return false;
        }
    }

    /// <summary>
    /// Succeeds only for the fifteen blend values. None of these overlap the set handled by
    /// TryGetCompositeMode.
    /// </summary>
    public static bool TryGetBlendMode(this ColorCompositeMode mode, out CD2D.BlendMode blendMode)
    {
        switch (mode)
        {
            case ColorCompositeMode.Screen:
                blendMode = CD2D.BlendMode.Screen;
                return true;

            case ColorCompositeMode.Overlay:
                blendMode = CD2D.BlendMode.Overlay;
                return true;

            case ColorCompositeMode.Darken:
                blendMode = CD2D.BlendMode.Darken;
                return true;

            case ColorCompositeMode.Lighten:
                blendMode = CD2D.BlendMode.Lighten;
                return true;

            case ColorCompositeMode.ColorDodge:
                blendMode = CD2D.BlendMode.ColorDodge;
                return true;

            case ColorCompositeMode.ColorBurn:
                blendMode = CD2D.BlendMode.ColorBurn;
                return true;

            case ColorCompositeMode.HardLight:
                blendMode = CD2D.BlendMode.HardLight;
                return true;

            case ColorCompositeMode.SoftLight:
                blendMode = CD2D.BlendMode.SoftLight;
                return true;

            case ColorCompositeMode.Difference:
                blendMode = CD2D.BlendMode.Difference;
                return true;

            case ColorCompositeMode.Exclusion:
                blendMode = CD2D.BlendMode.Exclusion;
                return true;

            case ColorCompositeMode.Multiply:
                blendMode = CD2D.BlendMode.Multiply;
                return true;

            // The four Hsl-prefixed values map to Direct2D names without the prefix. For example,
            // HslHue becomes BlendMode.Hue.
            case ColorCompositeMode.HslHue:
                blendMode = CD2D.BlendMode.Hue;
                return true;

            case ColorCompositeMode.HslSaturation:
                blendMode = CD2D.BlendMode.Saturation;
                return true;

            case ColorCompositeMode.HslColor:
                blendMode = CD2D.BlendMode.Color;
                return true;

            case ColorCompositeMode.HslLuminosity:
                blendMode = CD2D.BlendMode.Luminosity;
                return true;

            // Multiply is only the required out value for an unmapped mode. The false return is
            // what tells the caller that no blend applies.
            default:
                blendMode = CD2D.BlendMode.Multiply;
                return false;
        }
    }
}
