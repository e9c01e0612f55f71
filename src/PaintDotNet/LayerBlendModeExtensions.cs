/*
 * Translates between LayerBlendMode values and the MixMode values from
 * PaintDotNet.Direct2D1.Effects. Every LayerBlendMode maps to exactly one MixMode. The reverse
 * direction also accepts MixMode.XorLegacy as Xor, so converting XorLegacy and back yields
 * MixMode.Xor. TryGetLayerBlendMode reports a MixMode with no counterpart by returning false,
 * while ToMixMode and GetLayerBlendMode throw on input they can't map.
 */
using PaintDotNet.Direct2D1.Effects;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet;

public static class LayerBlendModeExtensions
{
    /// <summary>
    /// Most names match one to one, but Additive becomes MixMode.Addition. A value outside the
    /// defined members, such as (LayerBlendMode)99, reaches the default case and throws.
    /// </summary>
    public static MixMode ToMixMode(this LayerBlendMode mode)
    {
        switch (mode)
        {
            case LayerBlendMode.Normal:
                return MixMode.Normal;

            case LayerBlendMode.Multiply:
                return MixMode.Multiply;

            case LayerBlendMode.Additive:
                return MixMode.Addition;

            case LayerBlendMode.ColorBurn:
                return MixMode.ColorBurn;

            case LayerBlendMode.ColorDodge:
                return MixMode.ColorDodge;

            case LayerBlendMode.Reflect:
                return MixMode.Reflect;

            case LayerBlendMode.Glow:
                return MixMode.Glow;

            case LayerBlendMode.Overlay:
                return MixMode.Overlay;

            case LayerBlendMode.Difference:
                return MixMode.Difference;

            case LayerBlendMode.Negation:
                return MixMode.Negation;

            case LayerBlendMode.Lighten:
                return MixMode.Lighten;

            case LayerBlendMode.Darken:
                return MixMode.Darken;

            case LayerBlendMode.Screen:
                return MixMode.Screen;

            case LayerBlendMode.Xor:
                return MixMode.Xor;

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(mode));
        }
    }

    /// <summary>
    /// A true result always comes with a non-null out value, as NotNullWhen(true) tells callers.
    /// Any MixMode not listed below yields false and null, so callers can reject mix modes a layer
    /// can't represent without catching an exception.
    /// </summary>
    public static bool TryGetLayerBlendMode(this MixMode mixMode, [NotNullWhen(true)] out LayerBlendMode? layerBlendMode)
    {
        switch (mixMode)
        {
            case MixMode.Normal:
                layerBlendMode = LayerBlendMode.Normal;
                return true;

            case MixMode.Multiply:
                layerBlendMode = LayerBlendMode.Multiply;
                return true;

            case MixMode.Addition:
                layerBlendMode = LayerBlendMode.Additive;
                return true;

            case MixMode.ColorBurn:
                layerBlendMode = LayerBlendMode.ColorBurn;
                return true;

            case MixMode.ColorDodge:
                layerBlendMode = LayerBlendMode.ColorDodge;
                return true;

            case MixMode.Reflect:
                layerBlendMode = LayerBlendMode.Reflect;
                return true;

            case MixMode.Glow:
                layerBlendMode = LayerBlendMode.Glow;
                return true;

            case MixMode.Overlay:
                layerBlendMode = LayerBlendMode.Overlay;
                return true;

            case MixMode.Difference:
                layerBlendMode = LayerBlendMode.Difference;
                return true;

            case MixMode.Negation:
                layerBlendMode = LayerBlendMode.Negation;
                return true;

            case MixMode.Lighten:
                layerBlendMode = LayerBlendMode.Lighten;
                return true;

            case MixMode.Darken:
                layerBlendMode = LayerBlendMode.Darken;
                return true;

            case MixMode.Screen:
                layerBlendMode = LayerBlendMode.Screen;
                return true;

            // Both Xor variants collapse into the single layer mode, and ToMixMode turns it back
            // into MixMode.Xor.
            case MixMode.XorLegacy:
            case MixMode.Xor:
                layerBlendMode = LayerBlendMode.Xor;
                return true;

            default:
                layerBlendMode = null;
                return false;
        }
    }

    /// <summary>
    /// Throwing counterpart of TryGetLayerBlendMode; GetValueOrDefault never falls back to a
    /// default here, because a true result guarantees a value.
    /// </summary>
    public static LayerBlendMode GetLayerBlendMode(this MixMode mixMode)
    {
        if (!TryGetLayerBlendMode(mixMode, out LayerBlendMode? blendMode))
        {
            throw ExceptionUtil.InvalidEnumArgumentException(mixMode, nameof(mixMode));
        }

        return blendMode.GetValueOrDefault();
    }
}
