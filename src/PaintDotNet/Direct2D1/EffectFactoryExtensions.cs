/*
 * Turns TryCreateEffect's result into an exception through ThrowIfError, and otherwise returns the
 * created effect.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1;

internal static class EffectFactoryExtensions
{
    public static IEffect CreateEffect(this IEffectFactory factory, EffectID effectID)
    {
        var result = factory.TryCreateEffect(effectID, out IEffect effect);

        result.ThrowIfError();

        return effect;
    }
}
