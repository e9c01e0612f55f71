/*
 * Factory that builds a typed accessor from a property index, its storage, a converter and an
 * optional value spec of default and range.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class EffectPropertyAccessor
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static unsafe EffectPropertyAccessor<T> Create<T>(
        int index,
        IDeviceEffectProperties storage,
        EffectPropertyConverter<T> converter,
        EffectPropertyValueSpec? valueSpec = null)
    {
        return new EffectPropertyAccessor<T>(index, storage, converter, valueSpec);
    }
}
