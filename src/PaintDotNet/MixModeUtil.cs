using System;
using System.Collections.Generic;
using D2DMixMode = PaintDotNet.Direct2D1.Effects.MixMode;

namespace PaintDotNet;

/// <summary>
/// The mix modes offered to users (in effect choice lists) and their mapping onto the modes of the
/// Direct2D mix effect, which draws them.
/// </summary>
public static class MixModeUtil
{
    /// <summary>
    /// The modes a user picks from: one per layer blend mode, in that order. XorLegacy is only read
    /// from old files and is shown as Xor, so it is not offered.
    /// </summary>
    public static IEnumerable<MixMode> GetUserMixModes()
    {
        foreach (LayerBlendMode layerBlendMode in Enum.GetValues<LayerBlendMode>())
        {
            yield return layerBlendMode.ToMixMode();
        }
    }

    /// <summary>
    /// The mode of the Direct2D mix effect that computes <paramref name="mixMode"/>; any other value
    /// throws.
    /// </summary>
    public static D2DMixMode ToDirect2D(MixMode mixMode)
    {
        switch (mixMode)
        {
            case MixMode.Normal:
                return D2DMixMode.CompositeSourceOver;

            case MixMode.Multiply:
                return D2DMixMode.BlendMultiply;

            case MixMode.Addition:
                return D2DMixMode.Blend2Additive;

            case MixMode.ColorBurn:
                return D2DMixMode.BlendColorBurn;

            case MixMode.ColorDodge:
                return D2DMixMode.BlendColorDodge;

            case MixMode.Reflect:
                return D2DMixMode.Blend2Reflect;

            case MixMode.Glow:
                return D2DMixMode.Blend2Glow;

            case MixMode.Overlay:
                return D2DMixMode.BlendOverlay;

            case MixMode.Difference:
                return D2DMixMode.BlendDifference;

            case MixMode.Negation:
                return D2DMixMode.Blend2Negation;

            case MixMode.Lighten:
                return D2DMixMode.BlendLighten;

            case MixMode.Darken:
                return D2DMixMode.BlendDarken;

            case MixMode.Screen:
                return D2DMixMode.BlendScreen;

            case MixMode.Xor:
            case MixMode.XorLegacy:
                return D2DMixMode.Blend2XorInt8;

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(mixMode, nameof(mixMode));
        }
    }
}
