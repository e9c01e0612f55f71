/*
 * Maps each ColorBlendMode value to a blend operator instance. Each mapping passes the mode's type
 * and its nested Blend type as the two type arguments of BaseOperator, along with the opacity.
 */
using System.Numerics;
using PaintDotNet.Numerics;
using static PaintDotNet.Imaging.ColorBlendOperators;

namespace PaintDotNet.Imaging;

internal static class ColorBlendModeExtensions
{
    /// <summary>
    /// Opacity defaults to 1. Fourteen modes are mapped; any other value, including an undefined
    /// integer cast to the enum, throws an invalid enum argument exception instead of returning
    /// null.
    /// </summary>
    public static ColorBlendOperator CreateBlendOperator(this ColorBlendMode blendMode, float opacity = 1.0f)
    {
        return blendMode switch
        {
            ColorBlendMode.Normal => BaseOperator<Normal, Normal.Blend>.Create(opacity),
            ColorBlendMode.Multiply => BaseOperator<Multiply, Multiply.Blend>.Create(opacity),
            ColorBlendMode.Additive => BaseOperator<Additive, Additive.Blend>.Create(opacity),
            ColorBlendMode.ColorBurn => BaseOperator<ColorBurn, ColorBurn.Blend>.Create(opacity),
            ColorBlendMode.ColorDodge => BaseOperator<ColorDodge, ColorDodge.Blend>.Create(opacity),
            ColorBlendMode.Reflect => BaseOperator<Reflect, Reflect.Blend>.Create(opacity),
            ColorBlendMode.Glow => BaseOperator<Glow, Glow.Blend>.Create(opacity),
            ColorBlendMode.Overlay => BaseOperator<Overlay, Overlay.Blend>.Create(opacity),
            ColorBlendMode.Difference => BaseOperator<Difference, Difference.Blend>.Create(opacity),
            ColorBlendMode.Negation => BaseOperator<Negation, Negation.Blend>.Create(opacity),
            ColorBlendMode.Lighten => BaseOperator<Lighten, Lighten.Blend>.Create(opacity),
            ColorBlendMode.Darken => BaseOperator<Darken, Darken.Blend>.Create(opacity),
            ColorBlendMode.Screen => BaseOperator<Screen, Screen.Blend>.Create(opacity),
            ColorBlendMode.Xor => BaseOperator<Xor, Xor.Blend>.Create(opacity),
            _ => throw ExceptionUtil.InvalidEnumArgumentException(blendMode, nameof(blendMode)),
        };
    }
}
