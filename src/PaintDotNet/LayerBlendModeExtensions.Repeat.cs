using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet;

/// <summary>
/// Provides extension methods for <see cref="LayerBlendMode"/>.
/// </summary>
public static class LayerBlendModeExtensions
{
    /// <summary>
    /// Gets the <see cref="MixMode"/> that corresponds to <paramref name="mode"/>.
    /// </summary>
    /// <param name="mode">The <see cref="LayerBlendMode"/> value to get the corresponding <see cref="MixMode"/>.</param>
    /// <returns>The <see cref="MixMode"/> value that corresponds to <paramref name="mode"/>.</returns>
    public static MixMode ToMixMode(this LayerBlendMode mode)
    {
        // Each arm must mirror a case in TryGetLayerBlendMode so a round trip returns the same
        // setting; a new LayerBlendMode needs an arm in both places or it throws here.
        return mode switch
        {
            LayerBlendMode.Normal => MixMode.Over,
            LayerBlendMode.Multiply => MixMode.Multiply,
            LayerBlendMode.Additive => MixMode.Plus,
            LayerBlendMode.ColorBurn => MixMode.ColorBurn,
            LayerBlendMode.ColorDodge => MixMode.ColorDodge,
            LayerBlendMode.Reflect => MixMode.Reflect,
            LayerBlendMode.Glow => MixMode.Glow,
            LayerBlendMode.Overlay => MixMode.Overlay,
            LayerBlendMode.Difference => MixMode.Difference,
            LayerBlendMode.Negation => MixMode.Negation,
            LayerBlendMode.Lighten => MixMode.Lighten,
            LayerBlendMode.Darken => MixMode.Darken,
            LayerBlendMode.Screen => MixMode.Screen,
            LayerBlendMode.Xor => MixMode.Xor,
            _ => throw ExceptionUtil.InvalidEnumArgumentException<LayerBlendMode>(mode, nameof(mode)),
        };
    }

    /// <summary>
    /// Tries to get the <see cref="LayerBlendMode"/> that corresponds to <paramref name="mixMode"/>.
    /// </summary>
    /// <param name="mixMode">The <see cref="MixMode"/> value to get the corresponding <see cref="LayerBlendMode"/>.</param>
    /// <param name="layerBlendMode">
    /// When this method returns, contains the <see cref="LayerBlendMode"/> value that corresponds to
    /// <paramref name="mixMode"/> if the conversion succeeded, or <c>null</c> if the conversion failed.
    /// </param>
    /// <returns>
    /// <c>true</c> if <paramref name="mixMode"/> can be converted to a <see cref="LayerBlendMode"/>;
    /// <c>false</c> otherwise.
    /// </returns>
    public static bool TryGetLayerBlendMode(
        this MixMode mixMode,
        [NotNullWhen(true)] out LayerBlendMode? layerBlendMode)
    {
        switch (mixMode)
        {
            case MixMode.Over:
                layerBlendMode = LayerBlendMode.Normal;
                return true;

            case MixMode.Multiply:
                layerBlendMode = LayerBlendMode.Multiply;
                return true;

            case MixMode.Plus:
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

            // Both Max and Xor map to LayerBlendMode.Xor, so the round trip is not one-to-one:
            // ToMixMode on the result gives back Xor, never Max.
            case MixMode.Max:
            case MixMode.Xor:
                layerBlendMode = LayerBlendMode.Xor;
                return true;

            // Any MixMode with no layer blend setting, including values outside the enum, reports
            // false with a null result instead of throwing.
            default:
                layerBlendMode = null;
                return false;
        }
    }

    /// <summary>
    /// Gets the <see cref="LayerBlendMode"/> that corresponds to <paramref name="mixMode"/>.
    /// </summary>
    /// <param name="mixMode">The <see cref="MixMode"/> value to get the corresponding <see cref="LayerBlendMode"/>.</param>
    /// <returns>The <see cref="LayerBlendMode"/> value that corresponds to <paramref name="mixMode"/>.</returns>
    public static LayerBlendMode GetLayerBlendMode(this MixMode mixMode)
    {
        // Unmapped mix modes throw here; call TryGetLayerBlendMode instead when the input may have
        // no layer blend setting.
        if (!mixMode.TryGetLayerBlendMode(out LayerBlendMode? layerBlendMode))
        {
            throw ExceptionUtil.InvalidEnumArgumentException<MixMode>(mixMode, nameof(mixMode));
        }
        else
        {
            // The try method returned true here, so layerBlendMode is set and GetValueOrDefault
            // never falls back to the default value.
            return layerBlendMode.GetValueOrDefault();
        }
    }
}
