/*
 * Turns a layer blend mode and an 8-bit opacity into a composition op, and maps a UserBlendOps
 * type back to its layer blend mode. Both methods cover the same fourteen modes in the same order,
 * Normal through Xor, and anything outside them throws instead of falling back to Normal. The two
 * methods share no state, so they can be called in any order.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet;

public static partial class LayerBlendModeUtil
{
    /// <summary>
    /// Opacity defaults to 0xff, fully opaque, and runs from 0 to 255.
    /// </summary>
    public static CompositionOp CreateCompositionOp(
        LayerBlendMode blendMode,
        byte opacity = 0xff)
    {
        // This switch must cover the same cases as ToMixMode and FromUserBlendOpType when a blend
        // mode is added.
        switch (blendMode)
        {
            // Each case hands the opacity through unchanged. For example, (Screen, 128) returns
            // CompositionOps.Screen.Create(128), and an omitted opacity gives Create(0xff).
            case LayerBlendMode.Normal:
                return CompositionOps.Normal.Create(opacity);

            case LayerBlendMode.Multiply:
                return CompositionOps.Multiply.Create(opacity);

            case LayerBlendMode.Additive:
                return CompositionOps.Additive.Create(opacity);

            case LayerBlendMode.ColorBurn:
                return CompositionOps.ColorBurn.Create(opacity);

            case LayerBlendMode.ColorDodge:
                return CompositionOps.ColorDodge.Create(opacity);

            case LayerBlendMode.Reflect:
                return CompositionOps.Reflect.Create(opacity);

            case LayerBlendMode.Glow:
                return CompositionOps.Glow.Create(opacity);

            case LayerBlendMode.Overlay:
                return CompositionOps.Overlay.Create(opacity);

            case LayerBlendMode.Difference:
                return CompositionOps.Difference.Create(opacity);

            case LayerBlendMode.Negation:
                return CompositionOps.Negation.Create(opacity);

            case LayerBlendMode.Lighten:
                return CompositionOps.Lighten.Create(opacity);

            case LayerBlendMode.Darken:
                return CompositionOps.Darken.Create(opacity);

            // Screen and Xor are the last two cases here, mirroring the last two branches of
            // FromUserBlendOpType, so a mode added after Xor needs a branch in both methods.
            case LayerBlendMode.Screen:
                return CompositionOps.Screen.Create(opacity);

            case LayerBlendMode.Xor:
                return CompositionOps.Xor.Create(opacity);

            // Values cast from integers that name no member, and any member without a case above,
            // end here as an invalid-enum exception rather than a default op.
            default:
                throw ExceptionUtil.InvalidEnumArgumentException(blendMode, nameof(blendMode));
        }
    }

    /// <summary>
    /// Matches exact types only; a subclass of one of these blend op types throws.
    /// </summary>
    internal static LayerBlendMode FromUserBlendOpType(Type userBlendOpType)
    {
        // Each test compares Type objects with ==, so a null argument matches no branch and
        // reaches the ArgumentException at the end.
        if (userBlendOpType == typeof(UserBlendOps.NormalBlendOp))
        {
            return LayerBlendMode.Normal;
        }
        else if (userBlendOpType == typeof(UserBlendOps.MultiplyBlendOp))
        {
            return LayerBlendMode.Multiply;
        }
        else if (userBlendOpType == typeof(UserBlendOps.AdditiveBlendOp))
        {
            return LayerBlendMode.Additive;
        }
        else if (userBlendOpType == typeof(UserBlendOps.ColorBurnBlendOp))
        {
            return LayerBlendMode.ColorBurn;
        }
        else if (userBlendOpType == typeof(UserBlendOps.ColorDodgeBlendOp))
        {
            return LayerBlendMode.ColorDodge;
        }
        else if (userBlendOpType == typeof(UserBlendOps.ReflectBlendOp))
        {
            return LayerBlendMode.Reflect;
        }
        else if (userBlendOpType == typeof(UserBlendOps.GlowBlendOp))
        {
            return LayerBlendMode.Glow;
        }
        else if (userBlendOpType == typeof(UserBlendOps.OverlayBlendOp))
        {
            return LayerBlendMode.Overlay;
        }
        else if (userBlendOpType == typeof(UserBlendOps.DifferenceBlendOp))
        {
            return LayerBlendMode.Difference;
        }
        else if (userBlendOpType == typeof(UserBlendOps.NegationBlendOp))
        {
            return LayerBlendMode.Negation;
        }
        else if (userBlendOpType == typeof(UserBlendOps.LightenBlendOp))
        {
            return LayerBlendMode.Lighten;
        }
        else if (userBlendOpType == typeof(UserBlendOps.DarkenBlendOp))
        {
            return LayerBlendMode.Darken;
        }
        else if (userBlendOpType == typeof(UserBlendOps.ScreenBlendOp))
        {
            return LayerBlendMode.Screen;
        }
        else if (userBlendOpType == typeof(UserBlendOps.XorBlendOp))
        {
            // For example, typeof(UserBlendOps.XorBlendOp) returns LayerBlendMode.Xor, whose case
            // in CreateCompositionOp builds CompositionOps.Xor.
            return LayerBlendMode.Xor;
        }
        else
        {
            // Any type not listed above throws here, including types that are not blend ops at
            // all; there is no fallback to Normal.
            throw new ArgumentException("invalid UserBlendOps type", nameof(userBlendOpType));
        }
    }
}
