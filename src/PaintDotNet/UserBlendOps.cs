using PaintDotNet.Rendering;

namespace PaintDotNet;

/// <summary>
/// A blend op a user can pick for a layer: it blends a source pixel over a destination pixel with
/// the formula of one LayerBlendMode (the composition op of that mode, at full opacity).
/// </summary>
public abstract class UserBlendOp
{
    private readonly CompositionOp op;

    protected UserBlendOp(LayerBlendMode blendMode)
    {
        this.BlendMode = blendMode;
        this.op = LayerBlendModeUtil.CreateCompositionOp(blendMode);
    }

    public LayerBlendMode BlendMode { get; }

    public ColorBgra Apply(ColorBgra dst, ColorBgra src) => this.op.Apply(dst, src);

    /// <summary>
    /// The same formula at the given opacity (0 to 255) of the source.
    /// </summary>
    public CompositionOp CreateWithOpacity(int opacity) => this.op.CreateWithOpacity(opacity);
}

/// <summary>
/// The user blend ops, one class per LayerBlendMode.
/// </summary>
public static class UserBlendOps
{
    public static UserBlendOp Create(LayerBlendMode blendMode) => blendMode switch
    {
        LayerBlendMode.Normal => new NormalBlendOp(),
        LayerBlendMode.Multiply => new MultiplyBlendOp(),
        LayerBlendMode.Additive => new AdditiveBlendOp(),
        LayerBlendMode.ColorBurn => new ColorBurnBlendOp(),
        LayerBlendMode.ColorDodge => new ColorDodgeBlendOp(),
        LayerBlendMode.Reflect => new ReflectBlendOp(),
        LayerBlendMode.Glow => new GlowBlendOp(),
        LayerBlendMode.Overlay => new OverlayBlendOp(),
        LayerBlendMode.Difference => new DifferenceBlendOp(),
        LayerBlendMode.Negation => new NegationBlendOp(),
        LayerBlendMode.Lighten => new LightenBlendOp(),
        LayerBlendMode.Darken => new DarkenBlendOp(),
        LayerBlendMode.Screen => new ScreenBlendOp(),
        LayerBlendMode.Xor => new XorBlendOp(),
        _ => throw ExceptionUtil.InvalidEnumArgumentException(blendMode, nameof(blendMode)),
    };

    public sealed class NormalBlendOp() : UserBlendOp(LayerBlendMode.Normal);
    public sealed class MultiplyBlendOp() : UserBlendOp(LayerBlendMode.Multiply);
    public sealed class AdditiveBlendOp() : UserBlendOp(LayerBlendMode.Additive);
    public sealed class ColorBurnBlendOp() : UserBlendOp(LayerBlendMode.ColorBurn);
    public sealed class ColorDodgeBlendOp() : UserBlendOp(LayerBlendMode.ColorDodge);
    public sealed class ReflectBlendOp() : UserBlendOp(LayerBlendMode.Reflect);
    public sealed class GlowBlendOp() : UserBlendOp(LayerBlendMode.Glow);
    public sealed class OverlayBlendOp() : UserBlendOp(LayerBlendMode.Overlay);
    public sealed class DifferenceBlendOp() : UserBlendOp(LayerBlendMode.Difference);
    public sealed class NegationBlendOp() : UserBlendOp(LayerBlendMode.Negation);
    public sealed class LightenBlendOp() : UserBlendOp(LayerBlendMode.Lighten);
    public sealed class DarkenBlendOp() : UserBlendOp(LayerBlendMode.Darken);
    public sealed class ScreenBlendOp() : UserBlendOp(LayerBlendMode.Screen);
    public sealed class XorBlendOp() : UserBlendOp(LayerBlendMode.Xor);
}
