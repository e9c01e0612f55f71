using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet;

/// <summary>
/// A set of helper methods for <see cref="LayerBlendMode"/>.
/// </summary>
public static class LayerBlendModeUtil
{
    internal static ColorBlendOperator CreateColorBlendOperator(LayerBlendMode blendMode, float opacity = 1.0f)
    {
        // The cast relies on LayerBlendMode and ColorBlendMode sharing numeric values, since the
        // mapping is by number, not by name. Opacity here is a float, where full strength is 1.0.
        return ((ColorBlendMode)blendMode).CreateBlendOperator(opacity);
    }

    /// <summary>
    /// Creates the <see cref="CompositionOp"/> that corresponds to this <see cref="LayerBlendMode"/>.
    /// </summary>
    /// <param name="blendMode">The blend mode to create the composition operator for.</param>
    /// <param name="opacity">The layer-level opacity.</param>
    /// <returns>
    /// The <see cref="CompositionOp"/> for <paramref name="blendMode"/> with the given <paramref name="opacity"/>.
    /// </returns>
    public static CompositionOp CreateCompositionOp(LayerBlendMode blendMode, byte opacity = 255)
    {
        // Opacity is a byte where 255 is fully opaque, unlike the float scale of
        // CreateColorBlendOperator. Unknown values, including casts of out-of-range integers,
        // throw rather than fall back to Normal.
        return blendMode switch
        {
            LayerBlendMode.Normal => CompositionOps.Normal.Create(opacity),
            LayerBlendMode.Multiply => CompositionOps.Multiply.Create(opacity),
            LayerBlendMode.Additive => CompositionOps.Additive.Create(opacity),
            LayerBlendMode.ColorBurn => CompositionOps.ColorBurn.Create(opacity),
            LayerBlendMode.ColorDodge => CompositionOps.ColorDodge.Create(opacity),
            LayerBlendMode.Reflect => CompositionOps.Reflect.Create(opacity),
            LayerBlendMode.Glow => CompositionOps.Glow.Create(opacity),
            LayerBlendMode.Overlay => CompositionOps.Overlay.Create(opacity),
            LayerBlendMode.Difference => CompositionOps.Difference.Create(opacity),
            LayerBlendMode.Negation => CompositionOps.Negation.Create(opacity),
            LayerBlendMode.Lighten => CompositionOps.Lighten.Create(opacity),
            LayerBlendMode.Darken => CompositionOps.Darken.Create(opacity),
            LayerBlendMode.Screen => CompositionOps.Screen.Create(opacity),
            LayerBlendMode.Xor => CompositionOps.Xor.Create(opacity),
            _ => throw ExceptionUtil.InvalidEnumArgumentException<LayerBlendMode>(blendMode, nameof(blendMode)),
        };
    }
}
