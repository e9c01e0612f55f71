/*
 * Turns a ContentBlendMode into a CompositionOp at a given opacity; the one-argument overload uses
 * full opacity 255. Only modes whose integer value is below 0x01000000 count as composition ops,
 * and asking for any other mode throws ArgumentException. A value below that bound that has no
 * case in the switch throws an invalid-enum exception.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Rendering;

internal static class ContentBlendModeExtensions
{
    /// <summary>
    /// Classifies purely by numeric range, so the number given to a new enum value decides which
    /// group it falls in.
    /// </summary>
    public static bool IsCompositionOp(this ContentBlendMode blendMode)
    {
        return (int)blendMode < 0x01000000;
    }

    public static CompositionOp? CreateCompositionOp(this ContentBlendMode blendMode)
    {
        return CreateCompositionOp(blendMode, 255);
    }

    public static CompositionOp? CreateCompositionOp(this ContentBlendMode blendMode, byte opacity)
    {
        if (!IsCompositionOp(blendMode))
        {
            ExceptionUtil.ThrowArgumentException($"Cannot get {nameof(CompositionOp)} for {nameof(ContentBlendMode)}.{nameof(ContentBlendMode.Overwrite)}");
        }

        // Each listed mode maps to its own CompositionOps factory, passed the same opacity.
        return blendMode switch
        {
            ContentBlendMode.Normal => CompositionOps.Normal.Create(opacity),
            ContentBlendMode.Multiply => CompositionOps.Multiply.Create(opacity),
            ContentBlendMode.Additive => CompositionOps.Additive.Create(opacity),
            ContentBlendMode.ColorBurn => CompositionOps.ColorBurn.Create(opacity),
            ContentBlendMode.ColorDodge => CompositionOps.ColorDodge.Create(opacity),
            ContentBlendMode.Reflect => CompositionOps.Reflect.Create(opacity),
            ContentBlendMode.Glow => CompositionOps.Glow.Create(opacity),
            ContentBlendMode.Overlay => CompositionOps.Overlay.Create(opacity),
            ContentBlendMode.Difference => CompositionOps.Difference.Create(opacity),
            ContentBlendMode.Negation => CompositionOps.Negation.Create(opacity),
            ContentBlendMode.Lighten => CompositionOps.Lighten.Create(opacity),
            ContentBlendMode.Darken => CompositionOps.Darken.Create(opacity),
            ContentBlendMode.Screen => CompositionOps.Screen.Create(opacity),
            ContentBlendMode.Xor => CompositionOps.Xor.Create(opacity),
            _ => throw ExceptionUtil.InvalidEnumArgumentException<ContentBlendMode>(blendMode, nameof(blendMode)),
        };
    }
}
